namespace Brivelin.PlugIns.SurfaceEditor.GridElements.Grid
{
	#region == ParentGridPart ==============================
	/// <summary>
	/// Grid item of a <see cref="SurfaceGridElement"/> instance.
	/// </summary>
	enum ParentGridPart : int 
	{
		/// <summary>
		/// Numeric values follow the order of the grid hierarchy, from facade down to sub-field.
		/// </summary>
		Facade = 0,
		Row,
		Column,
		Field,
		SubField
	}
	#endregion
}
