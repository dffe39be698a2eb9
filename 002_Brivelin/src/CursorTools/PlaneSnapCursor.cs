/*
 * Draws the 3D cursor for picking planes: a crosswire at the pointer, the triangles of the surface
 * under the snap, and the triangles of every plane the snap-area tool has already collected. Each
 * call clears and refills the shared visuObject lines and visuFaces mesh, then re-adds visuObject
 * to the view.
 */
using Brivelin.CyCore;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyVisu;
using Brivelin.CyVisu.Materials;
using Brivelin.CyVisu.Public;
using Brivelin.CyCore.Cursors;

using Brivelin.PlugIns.SurfaceEditor.Tools;
using System.Collections.Generic;

namespace CursorTools
{
    class PlaneSnapCursor : CursorChoosePlane
    {
        //-------------------------------------------------------------------------------------------------
        //                   Construction/Destruction
        //-------------------------------------------------------------------------------------------------
        public PlaneSnapCursor(Tool tool)
            : base(tool)
        { }

        //-------------------------------------------------------------------------------------------------
        //                   Public methods
        //-------------------------------------------------------------------------------------------------

        public override void Draw3D(IViewMapGeo viewMap, Vector3 point)
        {
            #region == initialization =========
            ViewMap3D viewMap3D = viewMap as ViewMap3D;
            
            // Only 3D views are drawn into, and nothing happens before the base cursor has a
            // visualization object.
            if (viewMap3D == null) return;
            if (visuObject == null) return;

            visuObject.Lines3D.Clear();

            DrawCrosswire3D(point, null);
            DrawSnapObjectPlane3D();
            viewMap3D.AddVisuObject(visuObject);
            #endregion

            #region == TriangleList =========
            // The tool is cast to SnapAreaTool to reach its added planes; the faces drawn just
            // above are discarded next and rebuilt under the plane filter below.
            SnapAreaTool choosePlaneTool = this.tool as SnapAreaTool;

            visuObject.RemoveChildren();
            visuFaces.ClearGeometry();

            SnapInfo snapInfo = (tool != null) ? tool.SnapInfo : null;
            if (snapInfo != null && snapInfo.Count > 0)
            {

                for (int i = 0; i < snapInfo.Count; i++)
                {
                    if (snapInfo[i].SnapObject3D != null && snapInfo[i].SnapObject3DTriangleID >= 0)
                    {
                        // The hovered plane is shown only while no plane has been added or when it
                        // is the added plane itself; each call rebuilds the faces from the first
                        // qualifying snap entry.
                        if ((choosePlaneTool.AddedPlane == null) || (choosePlaneTool.AddedPlane == snapInfo[i].SnapPlane))
                            DrawSnapObjectPlane3D();
                    }
                }
            }

            if (choosePlaneTool != null)
            {
                // Each value pairs a plane with its triangles; they are appended to the same mesh
                // after any hovered-plane faces, with the vertices' x and y as texture
                // coordinates.
                foreach (KeyValuePair<Plane, Triangle3List> cp in choosePlaneTool.AddedPlaneList.Values)
                {
                    foreach (Triangle3 t in cp.Value)
                    {
                        visuFaces.AddVertex(t.p1, new Vector2(t.p1.x, t.p1.y));
                        visuFaces.AddVertex(t.p2, new Vector2(t.p2.x, t.p2.y));
                        visuFaces.AddVertex(t.p3, new Vector2(t.p3.x, t.p3.y));
                        visuFaces.AddFace();
                    }

                    visuObject.AddChild(visuFaces);
                }
            }
            #endregion
        }

        /// <summary>
        /// Shows at most one snapped surface: the first entry with a 3D object, a triangle ID of
        /// zero or more and a Triangle3List of snap triangles is drawn and the loop stops; if none
        /// qualifies, the mesh stays empty and no child is attached.
        /// </summary>
        protected override void DrawSnapObjectPlane3D()
        {
            #region == TriangleList ====
            visuObject.RemoveChildren();
            visuFaces.ClearGeometry();

            SnapInfo snapInfo = (tool != null) ? tool.SnapInfo : null;
            if (snapInfo != null && snapInfo.Count > 0)
            {
        
                for (int i = 0; i < snapInfo.Count; i++)
                {
                    if (snapInfo[i].SnapObject3D != null && snapInfo[i].SnapObject3DTriangleID >= 0)
                    {

                        Triangle3List triangleList = snapInfo[i].GetSnapTriangles3D() as Triangle3List;
                        if (triangleList != null)
                        {
                            foreach (Triangle3 t in triangleList)
                            {
                                visuFaces.AddVertex(t.p1, new Vector2(t.p1.x, t.p1.y));
                                visuFaces.AddVertex(t.p2, new Vector2(t.p2.x, t.p2.y));
                                visuFaces.AddVertex(t.p3, new Vector2(t.p3.x, t.p3.y));
                                visuFaces.AddFace();
                            }

                            visuObject.AddChild(visuFaces);
                            return;
                        }
                    }
                }
            }
            #endregion
        }
        /// <summary>
        /// Redraws the cursor as the base class's rectangle at the given point.
        /// </summary>
        public void Refresh(Vector3 point)
        {
            DrawRectangle3D(point);
            
        }
        }
}
