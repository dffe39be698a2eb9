using System;
using System.Collections.Generic;
using Brivelin.PlugIns.SurfaceEditor.Export;

namespace Brivelin.PlugIns.SurfaceEditor
{
    /// <summary>
    /// State that the plug-in's parts share: the plants made so far.
    /// </summary>
    public class PlugInState
    {
        public static PlugInState Current { get; } = new PlugInState();

        /// <summary>
        /// Entry 0 stands for no plant; each plant made is added after it.
        /// </summary>
        public List<PlantListItem> Plants { get; } = new List<PlantListItem> { new PlantListItem(string.Empty, Guid.Empty) };
    }
}
