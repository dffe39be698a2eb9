namespace Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList
{
    /// <summary>
    /// Article types of parts list items.
    /// </summary>
    public enum ArticleType
    {
		/// <summary>
		/// The numeric value of each member follows its position, so inserting or reordering
		/// members changes those values.
		/// </summary>
		MidClamp = 0,
		EndClamp,
		RoofHook,
		Profile,
		Plate,
		Module,
		Inverter,
		GAK,
		Other,
        Connector,
        EndTray,
        Tray,
        Stand,
		EndStand,
		CrossConnector,
		SlideProtection,
    }
}
