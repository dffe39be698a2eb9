/*
 * Draws the 3D cursor for the surface-rectangle tool, showing a crosswire while the tool's Count
 * is zero and a rectangle after that.
 */
using Brivelin.CyCore;
using Brivelin.CyCore.Cursors;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath.Geo3D;
using Brivelin.PlugIns.SurfaceEditor.Tools;

namespace CursorTools
{
    class RectangleSnapCursor : CursorRectangle
    {
        //-------------------------------------------------------------------------------------------------
        //                   Construction/Destruction
        //-------------------------------------------------------------------------------------------------
        public RectangleSnapCursor(Tool tool)
            : base(tool, true)
        { }

        public override void Draw3D(IViewMapGeo viewMap, Brivelin.CyMath.Vector3 point)
        {
            #region == initialization ========
            ViewMap3D viewMap3D = viewMap as ViewMap3D;
            // Drawing is skipped outside 3D views, for any tool other than ToolSurfaceRectangle,
            // or before a visualization object exists.
            if (viewMap3D == null) 
                return;


            ToolSurfaceRectangle tool = this.Tool as ToolSurfaceRectangle;
            if (tool == null)
                return;

            if (visuObject == null) 
                return;

            visuObject.Lines3D.Clear();

            visuFaces.ClearGeometry();

            // The rectangle is oriented by the reference plane's normal; when Count is above zero
            // but there is no reference plane, only the cleared object is added to the view.
            if (tool.Count == 0)
            {
                DrawCrosswire3D(point, null);
            }
            else if (tool.ReferencePlane != null)
            {
                DrawRectangle3D(point, tool.ReferencePlane.Normal);
            }

            viewMap3D.AddVisuObject(visuObject);
            #endregion
            
        }
    }
}
