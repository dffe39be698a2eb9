using System.Collections.Generic;
using System.Drawing;
using Brivelin.CyCore;
using Brivelin.CyCore.Grids;
using Brivelin.CyCore.V2D;
using Brivelin.CyMath;
using Brivelin.PlugIns.SurfaceEditor.Export;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Modules;
using Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList;

namespace Brivelin.PlugIns.SurfaceEditor.GridElements.Grid
{
	/// <summary>
	/// A plant: rows of fields on a surface, with its parts list.
	/// </summary>
	public class SurfaceGridElement : GridElement, IPartsListProvider
	{
		/// <summary>
		/// Makes a plant, or a sub-plant of the given plant, and enters it in the plug-in's plant list.
		/// </summary>
		public SurfaceGridElement(string name, IEnumerable<SurfaceGridElementField[]> rows, BasePartsList partsList, SurfaceGridElement plant = null)
		{
			Name = name;
			foreach (var fields in rows)
			{
				var row = new GridRow();
				row.Fields.GridFields.AddRange(fields);
				Rows.Add(row);
			}
			objectProps.Add(new PartsListProperties { PartsList = partsList });

			if (plant == null)
				PlugInState.Current.Plants.Add(new PlantListItem(name, ObjectGuid));
			else
				PlugInState.Current.Plants.Find(p => p.Guid == plant.ObjectGuid).SubPlants.Add(ObjectGuid);
		}

		public PartsListProperties PartsListProps
		{
			get { return objectProps.GetTypedObject(typeof(PartsListProperties)) as PartsListProperties; }
		}

		/// <summary>
		/// Draws the outline of every field in its place on the plant's first field's plane.
		/// </summary>
		public Bitmap CreateFacadeBitmap()
		{
			var facade = new FrontViewMap2D();
			var toFacade = Rows[0].Fields.GridFields[0].MainSurface.Plane.CreateInverseMatrix();

			foreach (var row in Rows)
			{
				foreach (var field in row.Fields.GridFields)
				{
					// Each field's display list is drawn in its own plane; the offset puts it in its place.
					Vector3 place = toFacade.Transform(field.MainSurface.Plane.Origin);
					facade.Objects.Add(new DefaultFrontViewObject(this) { DisplayList = field.ElementFacadeProps.GetDisplayList(new Vector2(place.x, place.y), null, null, Color.Black, false, null) });
				}
			}

			facade.ZoomAll();
			return (Bitmap)facade.GetImage(600, 400);
		}
	}
}
