using System.Drawing;

namespace Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList
{
	/// <summary>
	/// A parts list as exported: with the picture of the facade it belongs to.
	/// </summary>
	public class FacadePartsList : BasePartsList
	{
		public FacadePartsList(BasePartsList source)
			: base(source)
		{
		}

		public Bitmap FacadeBitmap { get; set; }
	}
}
