using Brivelin.CyAEC.Elements.Surfaces;
using Brivelin.CyCore.Grids;

namespace Brivelin.PlugIns.SurfaceEditor.GridElements.Modules
{
	/// <summary>
	/// Field of a <see cref="Grid.SurfaceGridElement"/>, laid on its main surface.
	/// </summary>
	public class SurfaceGridElementField : GridElementField
	{
		public SurfaceGridElementField(BaseSurfaceArea mainSurface)
			: base(mainSurface)
		{
		}
	}
}
