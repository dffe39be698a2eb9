using System;
using Brivelin.CyAEC.Elements.Surfaces;

namespace Brivelin.PlugIns.SurfaceEditor
{
    /// <summary>
    /// Properties of a <see cref="BaseSurface"/>.
    /// </summary>
    [SerializableAttribute]
    public class SurfaceProperties : BaseSurfaceProperties
    {
    }
}
