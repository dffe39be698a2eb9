using System;
using System.Collections.Generic;

namespace Brivelin.PlugIns.SurfaceEditor.Export
{
	/// <summary>
	/// A plant in the plug-in's plant list: its name, its element's Guid and the Guids of its
	/// sub-plants.
	/// </summary>
	public class PlantListItem
	{
		public PlantListItem(string name, Guid guid)
		{
			Name = name;
			Guid = guid;
		}

		/// <summary>
		/// Copies the item, with a list of sub-plants of its own.
		/// </summary>
		public PlantListItem(PlantListItem source)
			: this(source.Name, source.Guid)
		{
			SubPlants.AddRange(source.SubPlants);
		}

		public string Name { get; }

		public Guid Guid { get; }

		public List<Guid> SubPlants { get; } = new List<Guid>();
	}
}
