/*
 * Declares a tool that builds a polygon from a 3D point.
 */
using Brivelin.CyMath.Geo3D;

namespace Brivelin.PlugIns.SurfaceEditor
{
    public interface IPolyAreaTool
    {
        Poly3 CreatePolygon(CyMath.Vector3 point);
    }
}
