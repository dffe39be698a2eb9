using System.Drawing;

namespace Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList
{
	/// <summary>
	/// A line of a parts list. IndexX and IndexY name the row and field of the grid the part
	/// belongs to; -1 marks a part without a field.
	/// </summary>
	public class PartsListItem
	{
		public PartsListItem(ArticleType articleType, string articleName, double amount, int indexX, int indexY)
		{
			ArticleType = articleType;
			ArticleName = articleName;
			Amount = amount;
			IndexX = indexX;
			IndexY = indexY;
		}

		public PartsListItem(PartsListItem source)
			: this(source.ArticleType, source.ArticleName, source.Amount, source.IndexX, source.IndexY)
		{
		}

		public ArticleType ArticleType { get; }

		public string ArticleName { get; }

		public double Amount { get; }

		public int IndexX { get; }

		public int IndexY { get; }

		/// <summary>
		/// Picture of the part's field, while it is exported.
		/// </summary>
		public Bitmap Image { get; set; }
	}
}
