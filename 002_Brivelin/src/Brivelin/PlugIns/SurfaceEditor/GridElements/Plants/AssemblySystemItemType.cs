namespace Brivelin.PlugIns.SurfaceEditor.GridElements.Plants
{
	#region == AssemblySystemItemType ======================
	/// <summary>
	/// Profile types for <see cref="SurfacePlant"/> instance.
	/// </summary>
	public enum AssemblySystemItemType : int 
	{
		/// <summary>
		/// Profile is the only member and has the value 0.
		/// </summary>
		Profile = 0,
	}
	#endregion
}
