/*
 * Lists four surface shapes: rectangle, circle, polygon and plane.
 */
namespace Brivelin.PlugIns.SurfaceEditor.GridElements.Elements
{
    #region == SurfaceType ==============
    internal enum SurfaceType
    {
        Rectangle,
		Circle,
		Polygon,
		Plane
    }
    #endregion
}
