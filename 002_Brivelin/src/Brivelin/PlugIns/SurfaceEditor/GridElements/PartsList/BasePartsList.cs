using System.Collections.Generic;
using Brivelin.CyCore;

namespace Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList
{
	/// <summary>
	/// A named list of parts.
	/// </summary>
	public class BasePartsList
	{
		public BasePartsList(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Copies the list; the copy has items of its own.
		/// </summary>
		public BasePartsList(BasePartsList source)
			: this(source.Name)
		{
			foreach (var item in source.ItemList)
				ItemList.Add(new PartsListItem(item));
		}

		public string Name { get; set; }

		public List<PartsListItem> ItemList { get; } = new List<PartsListItem>();
	}

	/// <summary>
	/// The parts list of an element, kept in its properties.
	/// </summary>
	public class PartsListProperties : BaseProperties
	{
		public BasePartsList PartsList { get; set; }
	}
}
