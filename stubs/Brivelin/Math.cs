// Stand-in for the CAD host's math libraries (Brivelin.CyMath*): plain vectors, polygons, planes,
// boxes and triangles, enough for the plug-ins' geometry.
using System;
using System.Collections.Generic;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo3D;

namespace Brivelin.CyMath
{
    [Serializable]
    public struct Vector2
    {
        public double x, y;
        public static readonly Vector2 zeroVector = new Vector2(0, 0);
        public Vector2(double x, double y) { this.x = x; this.y = y; }
    }

    [Serializable]
    public struct Vector3
    {
        public double x, y, z;
        public static readonly Vector3 xAxis = new Vector3(1, 0, 0), yAxis = new Vector3(0, 1, 0), zAxis = new Vector3(0, 0, 1);
        public Vector3(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, double f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
        public double Dot(Vector3 b) { return x * b.x + y * b.y + z * b.z; }
        public Vector3 Cross(Vector3 b) { return new Vector3(y * b.z - z * b.y, z * b.x - x * b.z, x * b.y - y * b.x); }
        public double Length { get { return Math.Sqrt(Dot(this)); } }
        public Vector3 Normalized { get { return this * (1 / Length); } }

        /// <summary>Rotates this point about the axis through center (right hand, radians).</summary>
        public Vector3 Rotate(Vector3 center, Vector3 axis, double angle)
        {
            Vector3 k = axis.Normalized, v = this - center;
            return center + v * Math.Cos(angle) + k.Cross(v) * Math.Sin(angle) + k * (k.Dot(v) * (1 - Math.Cos(angle)));
        }
        public override string ToString() { return x + " " + y + " " + z; }
    }

    /// <summary>Affine map given by the images of the three axes and of the origin.</summary>
    public class Matrix4
    {
        public Vector3 X, Y, Z, T;
        public Vector3 Transform(Vector3 p) { return X * p.x + Y * p.y + Z * p.z + T; }
    }
}

namespace Brivelin.CyMath.Geo3D
{
    [Serializable]
    public class Poly3
    {
        public List<Vector3> Points = new List<Vector3>();
        public bool Closed;
        public Poly3() { }
        public Poly3(Poly3 source) { Points.AddRange(source.Points); Closed = source.Closed; }
        public void Transform(Matrix4 m) { for (int i = 0; i < Points.Count; i++) Points[i] = m.Transform(Points[i]); }
    }

    /// <summary>Polygon with holes: the first contour is the outline.</summary>
    [Serializable]
    public class Poly3Ex
    {
        public List<Poly3> Contours = new List<Poly3>();
        public Poly3Ex(Poly3 outline) { Contours.Add(outline); }
        public Poly3Ex(Poly3Ex source) { foreach (Poly3 p in source.Contours) Contours.Add(new Poly3(p)); }
        public void Transform(Matrix4 m) { foreach (Poly3 p in Contours) p.Transform(m); }
        public BBox3 GetBBox() { BBox3 box = new BBox3(); foreach (Poly3 p in Contours) box.Add(p.Points); return box; }
    }

    [Serializable]
    public struct Triangle3
    {
        public Vector3 p1, p2, p3;
        public Triangle3(Vector3 p1, Vector3 p2, Vector3 p3) { this.p1 = p1; this.p2 = p2; this.p3 = p3; }
    }

    public class BBox3
    {
        public Vector3 Min = new Vector3(double.MaxValue, double.MaxValue, double.MaxValue);
        public Vector3 Max = new Vector3(double.MinValue, double.MinValue, double.MinValue);
        public double Width { get { return Max.x - Min.x; } }
        public double Depth { get { return Max.y - Min.y; } }

        public void Add(IEnumerable<Vector3> points)
        {
            foreach (Vector3 p in points)
            {
                Min = new Vector3(Math.Min(Min.x, p.x), Math.Min(Min.y, p.y), Math.Min(Min.z, p.z));
                Max = new Vector3(Math.Max(Max.x, p.x), Math.Max(Max.y, p.y), Math.Max(Max.z, p.z));
            }
        }

        /// <summary>The box's outline in the XY plane at its lowest z.</summary>
        public Poly3 CreatePolygon()
        {
            Poly3 poly = new Poly3 { Closed = true };
            poly.Points.AddRange(new[] { Min, new Vector3(Max.x, Min.y, Min.z), new Vector3(Max.x, Max.y, Min.z), new Vector3(Min.x, Max.y, Min.z) });
            return poly;
        }
    }

    /// <summary>A plane with its own frame: origin, in-plane axes and normal.</summary>
    [Serializable]
    public class Plane
    {
        public Vector3 Origin, XAxis, YAxis, Normal;

        public Plane(Vector3 origin, Vector3 normal)
        {
            Origin = origin;
            Normal = normal.Normalized;
            XAxis = (Math.Abs(Normal.z) < 0.9 ? Vector3.zAxis : Vector3.yAxis).Cross(Normal).Normalized;
            YAxis = Normal.Cross(XAxis);
        }

        /// <summary>Frame of a polygon: origin at its first point, x along its first edge.</summary>
        public Plane(Poly3 poly)
        {
            List<Vector3> p = poly.Points;
            Vector3 n = new Vector3();
            for (int i = 0; i < p.Count; i++)
                n = n + p[i].Cross(p[(i + 1) % p.Count]);
            Origin = p[0];
            Normal = n.Normalized;
            XAxis = (p[1] - p[0]).Normalized;
            YAxis = Normal.Cross(XAxis);
        }

        /// <summary>Maps plane coordinates to the model.</summary>
        public Matrix4 CreateMatrix() { return new Matrix4 { X = XAxis, Y = YAxis, Z = Normal, T = Origin }; }

        /// <summary>Maps the model to plane coordinates (z is the distance from the plane).</summary>
        public Matrix4 CreateInverseMatrix()
        {
            Matrix4 m = new Matrix4 { X = new Vector3(XAxis.x, YAxis.x, Normal.x), Y = new Vector3(XAxis.y, YAxis.y, Normal.y), Z = new Vector3(XAxis.z, YAxis.z, Normal.z) };
            m.T = m.Transform(Origin) * -1;
            return m;
        }

        /// <summary>The rectangle in this plane with the corners p1 and p2.</summary>
        public Poly3 CreateRectangle(Vector3 p1, Vector3 p2)
        {
            Vector3 a = XAxis * (p2 - p1).Dot(XAxis), b = YAxis * (p2 - p1).Dot(YAxis);
            Poly3 poly = new Poly3 { Closed = true };
            poly.Points.AddRange(new[] { p1, p1 + a, p1 + a + b, p1 + b });
            return poly;
        }
    }
}

namespace Brivelin.CyMath.Collections
{
    [Serializable]
    public class Poly3ExList : List<Poly3Ex>
    {
        public BBox3 GetBBox() { BBox3 box = new BBox3(); foreach (Poly3Ex p in this) foreach (Poly3 c in p.Contours) box.Add(c.Points); return box; }
    }

    public class Triangle3List : List<Triangle3> { }
}
