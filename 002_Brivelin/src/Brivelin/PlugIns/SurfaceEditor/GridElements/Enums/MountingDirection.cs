namespace Brivelin.PlugIns.SurfaceEditor.GridElements.Enums
{
	/// <summary>
	/// Mounting type options for profiles.
	/// Valid for editing individual plants/faces.
	/// </summary>
	public enum ProfileMountingType
	{
		/// <summary>
		/// Horizontal
		/// </summary>
		Horizontal,
		/// <summary>
		/// Vertical
		/// </summary>
		Vertical
	}

	/// <summary>
	/// Mounting type options for modules.
	/// Valid for editing individual plants/faces.
	/// </summary>
	[System.Flags]
	public enum MountingDirection
	{
		/// <summary>
		/// Undefined (may apply to other profiles/parts after inheritance)
		/// </summary>
		None,
		/// <summary>
		/// Vertical
		/// </summary>
		Vertical,
		/// <summary>
		/// Horizontal
		/// </summary>
		Horizontal
	}
}
