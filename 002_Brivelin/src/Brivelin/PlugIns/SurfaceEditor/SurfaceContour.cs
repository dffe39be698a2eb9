/*
 * Serializable subclass of the library surface contour that adds only Clone, which builds a copy
 * through the copy constructor; BaseSurface adds one of these, with an empty reference guid, to
 * new properties.
 */
using System;
using System.Runtime.Serialization;
using Brivelin.CyCore;
using Brivelin.CyAEC.Elements;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyMath;


namespace Brivelin.PlugIns.SurfaceEditor
{
    [SerializableAttribute]
    public class SurfaceContour : Brivelin.CyAEC.Elements.Surfaces.SurfaceContour
    {
        public SurfaceContour(Guid refGuid) : base(refGuid) { }
        public SurfaceContour(SurfaceContour source) : base(source) { }
        public SurfaceContour(SerializationInfo info, StreamingContext context) : base(info, context) { }

        public object Clone()
        {
            return new SurfaceContour(this);
        }
    }
}
