using System;

namespace Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList
{
	/// <summary>
	/// An element that has a parts list.
	/// </summary>
	public interface IPartsListProvider
	{
		string Name { get; }

		Guid ObjectGuid { get; }
	}
}
