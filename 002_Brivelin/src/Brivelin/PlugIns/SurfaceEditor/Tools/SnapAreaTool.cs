using System;
using System.Collections.Generic;
using Brivelin.CyCore;
using Brivelin.CyCore.Tools;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo3D;
using CursorTools;

namespace Brivelin.PlugIns.SurfaceEditor.Tools
{
    /// <summary>
    /// Collects the planes of the objects clicked on; finishing makes a surface on each of them that
    /// references the object it lies on.
    /// </summary>
    public class SnapAreaTool : Tool
    {
        public SnapAreaTool(Document document)
            : base(document)
        {
            Cursor = new PlaneSnapCursor(this);
        }

        /// <summary>
        /// Plane and triangles of each object clicked on.
        /// </summary>
        public Dictionary<BaseObject, KeyValuePair<Plane, Triangle3List>> AddedPlaneList { get; } = new Dictionary<BaseObject, KeyValuePair<Plane, Triangle3List>>();

        /// <summary>
        /// The plane added last.
        /// </summary>
        public Plane AddedPlane { get; private set; }

        /// <summary>
        /// A point on a snapped object adds that object's plane.
        /// </summary>
        public override void SetPoint(Vector3 point)
        {
            base.SetPoint(point);
            if (SnapInfo.Count == 0 || SnapInfo[0].SnapObject3D == null)
                return;

            AddedPlane = SnapInfo[0].SnapPlane;
            AddedPlaneList[SnapInfo[0].SnapObject3D] = new KeyValuePair<Plane, Triangle3List>(AddedPlane, SnapInfo[0].GetSnapTriangles3D());
        }

        /// <summary>
        /// Makes a surface on each added plane, as large as the triangles' extent in that plane.
        /// </summary>
        public override void Finish()
        {
            foreach (var added in AddedPlaneList)
            {
                Plane plane = added.Value.Key;
                Matrix4 toPlane = plane.CreateInverseMatrix();
                BBox3 extent = new BBox3();
                foreach (Triangle3 t in added.Value.Value)
                    extent.Add(new[] { toPlane.Transform(t.p1), toPlane.Transform(t.p2), toPlane.Transform(t.p3) });

                Poly3 outline = extent.CreatePolygon();
                outline.Transform(plane.CreateMatrix());
                Document.AddObject(new BaseSurface(Document, new Poly3ExList { new Poly3Ex(outline) }, new SurfaceProperties(), new List<Guid> { added.Key.ObjectGuid }, plane));
            }

            AddedPlaneList.Clear();
            AddedPlane = null;
            base.Finish();
        }
    }
}
