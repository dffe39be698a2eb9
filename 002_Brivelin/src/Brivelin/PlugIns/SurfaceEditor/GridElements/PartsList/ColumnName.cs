namespace Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList
{
	/// <summary>
	/// Columns of <see cref="PartsList"/>
	/// </summary>
	enum ColumnName
	{
		/// <summary>
		/// Values match the column positions of the parts list, starting at 0 with the amount.
		/// </summary>
		Amount = 0,
		UnitType,
		ArticleName,
		Dimension
	}
}
