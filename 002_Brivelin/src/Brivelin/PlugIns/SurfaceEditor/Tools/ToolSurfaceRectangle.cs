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
    /// Draws a rectangular surface from two points, in the plane snapped at the first point or else
    /// in the XY plane through it.
    /// </summary>
    public class ToolSurfaceRectangle : Tool
    {
        public ToolSurfaceRectangle(Document document)
            : base(document)
        {
            Cursor = new RectangleSnapCursor(this);
        }

        /// <summary>
        /// Number of points set for the current rectangle.
        /// </summary>
        public int Count
        {
            get { return Points.Count; }
        }

        /// <summary>
        /// Plane of the current rectangle, fixed by its first point.
        /// </summary>
        public Plane ReferencePlane { get; private set; }

        /// <summary>
        /// The second point makes the surface, adds it to the document and starts a new rectangle.
        /// </summary>
        public override void SetPoint(Vector3 point)
        {
            if (Count == 0)
                ReferencePlane = SnapInfo.Count > 0 ? SnapInfo[0].SnapPlane : new Plane(point, Vector3.zAxis);

            base.SetPoint(point);
            if (Count < 2)
                return;

            // The same rectangle as the cursor draws.
            Poly3 outline = new Plane(Points[0], ReferencePlane.Normal).CreateRectangle(Points[0], Points[1]);
            Document.AddObject(new BaseSurface(Document, new Poly3ExList { new Poly3Ex(outline) }, new SurfaceProperties(), new List<Guid>(), ReferencePlane));
            Points.Clear();
        }
    }
}
