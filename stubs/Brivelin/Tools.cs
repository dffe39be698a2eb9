// Stand-in for the CAD host's tools, cursors, visualization, grids and front views
// (Brivelin.CyCore.Tools/Cursors/Grids/V2D, CyVisu*): plain data that the main window draws.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyAEC.Elements.Surfaces;
using Brivelin.CyCore.Tools;
using Brivelin.CyCore.V2D;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyVisu;
using Brivelin.CyVisu.Public;

namespace Brivelin.CyCore.Tools
{
    /// <summary>A tool takes points from the view until it is finished.</summary>
    public abstract class Tool
    {
        protected Tool(Document document) { Document = document; }

        public Document Document { get; }
        /// <summary>What the view snapped to at the mouse position.</summary>
        public SnapInfo SnapInfo { get; set; } = new SnapInfo();
        public Cursors.CursorBase Cursor { get; protected set; }
        public List<Vector3> Points { get; } = new List<Vector3>();

        public virtual void SetPoint(Vector3 point) { Points.Add(point); }
        public virtual void Finish() { Points.Clear(); }
    }

    public class SnapInfoEntry
    {
        public BaseSurfaceArea SnapObject3D;
        public int SnapObject3DTriangleID = -1;
        public Plane SnapPlane;
        public Triangle3List GetSnapTriangles3D() { return SnapObject3D?.GetTriangles3D(); }
    }

    public class SnapInfo : List<SnapInfoEntry>
    {
        /// <summary>Snaps a plan point to the surface under it, lifting the point onto that surface.</summary>
        public static SnapInfo Find(Document document, ref Vector3 point)
        {
            foreach (BaseSurfaceArea area in document.Objects.OfType<BaseSurfaceArea>())
            {
                Triangle3List triangles = area.GetTriangles3D();
                for (int i = 0; i < triangles.Count; i++)
                {
                    Triangle3 t = triangles[i];
                    double d1 = Side(t.p1, t.p2, point), d2 = Side(t.p2, t.p3, point), d3 = Side(t.p3, t.p1, point);
                    Vector3 n = area.Plane.Normal;
                    if (Math.Abs(n.z) < 1e-9 || (Math.Min(d1, Math.Min(d2, d3)) < 0 && Math.Max(d1, Math.Max(d2, d3)) > 0))
                        continue;
                    point.z = area.Plane.Origin.z - (n.x * (point.x - area.Plane.Origin.x) + n.y * (point.y - area.Plane.Origin.y)) / n.z;
                    return new SnapInfo { new SnapInfoEntry { SnapObject3D = area, SnapObject3DTriangleID = i, SnapPlane = area.Plane } };
                }
            }
            return new SnapInfo();
        }

        static double Side(Vector3 a, Vector3 b, Vector3 p) { return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x); }
    }

    public interface IViewMapGeo { }

    public class ViewMap3D : IViewMapGeo
    {
        public List<VisuObject> VisuObjects = new List<VisuObject>();
        public void AddVisuObject(VisuObject visuObject) { if (!VisuObjects.Contains(visuObject)) VisuObjects.Add(visuObject); }
    }
}

namespace Brivelin.CyCore.Cursors
{
    /// <summary>A tool's cursor: draws lines and faces into its visualization object.</summary>
    public abstract class CursorBase
    {
        protected const double CrosswireSize = 0.5;
        protected Tool tool;
        protected VisuObject visuObject = new VisuObject();
        protected VisuFaces visuFaces = new VisuFaces();

        protected CursorBase(Tool tool) { this.tool = tool; }

        public Tool Tool { get { return tool; } }

        public abstract void Draw3D(IViewMapGeo viewMap, Vector3 point);

        /// <summary>Two lines through the point, along the plane's axes (the model's without a plane).</summary>
        protected void DrawCrosswire3D(Vector3 point, Plane plane)
        {
            foreach (Vector3 axis in new[] { plane?.XAxis ?? Vector3.xAxis, plane?.YAxis ?? Vector3.yAxis })
                visuObject.Lines3D.Add(new[] { point - axis * CrosswireSize, point + axis * CrosswireSize });
        }

        /// <summary>The rectangle from the tool's first point to this point, in the plane with this normal.</summary>
        protected void DrawRectangle3D(Vector3 point, Vector3 normal)
        {
            if (tool == null || tool.Points.Count == 0)
                return;
            List<Vector3> p = new Plane(tool.Points[0], normal).CreateRectangle(tool.Points[0], point).Points;
            for (int i = 0; i < p.Count; i++)
                visuObject.Lines3D.Add(new[] { p[i], p[(i + 1) % p.Count] });
        }
    }

    public abstract class CursorRectangle : CursorBase
    {
        protected CursorRectangle(Tool tool, bool snap) : base(tool) { }
    }

    public abstract class CursorChoosePlane : CursorBase
    {
        protected CursorChoosePlane(Tool tool) : base(tool) { }
        protected void DrawRectangle3D(Vector3 point) { DrawRectangle3D(point, Vector3.zAxis); }
        protected abstract void DrawSnapObjectPlane3D();
    }
}

namespace Brivelin.CyVisu
{
    public class VisuObject
    {
        public List<Vector3[]> Lines3D = new List<Vector3[]>();
        public List<VisuFaces> Children = new List<VisuFaces>();
        public void AddChild(VisuFaces faces) { if (!Children.Contains(faces)) Children.Add(faces); }
        public void RemoveChildren() { Children.Clear(); }
    }
}

namespace Brivelin.CyVisu.Public
{
    /// <summary>Triangles made from the vertices added since the last face.</summary>
    public class VisuFaces
    {
        readonly List<Vector3> vertices = new List<Vector3>();
        public Triangle3List Faces = new Triangle3List();
        public void AddVertex(Vector3 vertex, Vector2 texture) { vertices.Add(vertex); }
        public void AddFace()
        {
            Faces.Add(new Triangle3(vertices[0], vertices[1], vertices[2]));
            vertices.Clear();
        }
        public void ClearGeometry() { Faces.Clear(); vertices.Clear(); }
    }
}

namespace Brivelin.CyVisu.Materials
{
    [Serializable]
    public class VisuMaterial { public Color Color; }

    [Serializable]
    public class VisuMaterialList : List<VisuMaterial> { }
}

namespace Brivelin.CyCore.Grids
{
    /// <summary>An element laid out in rows of fields.</summary>
    [Serializable]
    public class GridElement : BaseObject
    {
        public List<GridRow> Rows { get; } = new List<GridRow>();
    }

    [Serializable]
    public class GridRow { public GridFieldCollection Fields { get; } = new GridFieldCollection(); }

    [Serializable]
    public class GridFieldCollection { public List<GridElementField> GridFields { get; } = new List<GridElementField>(); }

    [Serializable]
    public class GridElementField
    {
        public BaseSurfaceArea MainSurface;
        public ElementFacadeProperties ElementFacadeProps;
        public GridElementField(BaseSurfaceArea mainSurface)
        {
            MainSurface = mainSurface;
            ElementFacadeProps = new ElementFacadeProperties { Field = this };
        }
    }

    [Serializable]
    public class ElementFacadeProperties
    {
        public GridElementField Field;

        /// <summary>The field's contours seen in front of its plane, moved by offset, with the frame if asked for.</summary>
        public DisplayList GetDisplayList(Vector2 offset, object hatch, object material, Color color, bool withFrame, Poly3 frame)
        {
            var list = new DisplayList { Color = color };
            Matrix4 toPlane = Field.MainSurface.Plane.CreateInverseMatrix();
            var polys = Field.MainSurface.Contours.SelectMany(c => c.Contours).Select(p => p.Points.Select(toPlane.Transform));
            if (withFrame && frame != null)
                polys = polys.Concat(new[] { frame.Points.Select(toPlane.Transform) });
            list.Lines.AddRange(polys.Select(p => p.Select(v => new PointF((float)(v.x + offset.x), (float)(v.y + offset.y))).ToArray()));
            return list;
        }
    }
}

namespace Brivelin.CyCore.V2D
{
    public class DisplayList
    {
        public List<PointF[]> Lines = new List<PointF[]>();
        public Color Color;
    }

    /// <summary>Draws display lists, closed polylines, into images.</summary>
    public class FrontViewMap2D
    {
        public List<IFrontViewRepresentable> Objects = new List<IFrontViewRepresentable>();
        RectangleF extent = new RectangleF(0, 0, 1, 1);

        public void ZoomAll()
        {
            var points = Objects.SelectMany(o => o.DisplayList.Lines).SelectMany(l => l).ToList();
            if (points.Count == 0) return;
            float x = points.Min(p => p.X), y = points.Min(p => p.Y);
            extent = new RectangleF(x, y, Math.Max(points.Max(p => p.X) - x, 1e-3f), Math.Max(points.Max(p => p.Y) - y, 1e-3f));
        }

        public Image GetImage(int width, int height)
        {
            var bitmap = new Bitmap(width, height);
            float scale = Math.Min((width - 20) / extent.Width, (height - 20) / extent.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                foreach (DisplayList list in Objects.Select(o => o.DisplayList))
                    using (var pen = new Pen(list.Color.IsEmpty ? Color.Black : list.Color))
                        foreach (PointF[] line in list.Lines.Where(l => l.Length > 1))
                            g.DrawPolygon(pen, line.Select(p => new PointF(10 + (p.X - extent.X) * scale, height - 10 - (p.Y - extent.Y) * scale)).ToArray());
            }
            return bitmap;
        }
    }

    public class FrontViewForm : Form
    {
        public FrontViewMap2D ViewMap { get; } = new FrontViewMap2D();
        public void Insert(IEnumerable<IFrontViewRepresentable> objects, bool zoomAll)
        {
            ViewMap.Objects.AddRange(objects);
            if (zoomAll) ViewMap.ZoomAll();
        }
    }
}
