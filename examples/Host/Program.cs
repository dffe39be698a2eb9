// Example host: does the CAD host's part for the two plug-ins. It builds a sample project, makes it
// the active document, opens the stand-in main window and creates and initializes both plug-ins.
using System;
using System.Collections.Generic;
using System.Text;
using Brivelin.CyAEC.Model;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics3D;
using Brivelin.CyMath;
using Brivelin.CyMath.Collections;
using Brivelin.CyMath.Geo3D;
using Brivelin.CyPlugIn;
using Brivelin.CyVisu.Files;
using Brivelin.PlugIns.ItemList;
using Brivelin.PlugIns.SurfaceEditor;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Grid;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Modules;
using Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList;

public static class Program
{
    [STAThread]
    public static void Main()
    {
        Document document = CreateSampleProject();
        // The sample document is made active before any plug-in is created or initialized.
        Application.ActiveDocument = document;
        var window = new MainWindow(document);
        // The window is passed as the host, so each plug-in adds its menu entries to it; this has
        // to happen before Run starts the message loop.
        foreach (IPlugIn plugIn in new IPlugIn[] { new ItemList(), new SurfaceEditorPlugIn() })
            plugIn.Initialize(window);
        // Blocks until the main window closes.
        System.Windows.Forms.Application.Run(window);
    }

    /// <summary>
    /// Terrain and a two-story building with mesh objects (the lamp selected), a roof surface, and
    /// two plants, the second with a sub-plant.
    /// </summary>
    public static Document CreateSampleProject()
    {
        var document = new Document();
        BFoil terrain = document.Environment.Terrain.Foil;
        document.AddObject(Mesh("Tree.cyg", "Maple"), terrain);
        document.AddObject(Mesh("Tree.cyg", "Maple"), terrain);

        BBuilding house = document.Environment.AddBuilding("House");
        // A new story holds one foil, so index 0 is that foil; the cast relies on it being a
        // BFoil.
        BFoil ground = (BFoil)house.AddStory("Ground floor").Foils.BaseObjectList[0];
        for (int i = 0; i < 3; i++)
            document.AddObject(Mesh("Chair.cyg", "Office chair"), ground);
        // The table and the lamp get no product name, so Mesh gives them no info chunk.
        document.AddObject(Mesh("Table.cyg", null), ground);
        BFoil upper = (BFoil)house.AddStory("First floor").Foils.BaseObjectList[0];
        document.AddObject(Mesh("Chair.cyg", "Office chair"), upper);
        BaseObject lamp = Mesh("Lamp.cyg", null);
        document.AddObject(lamp, upper);
        document.SelectedObjects.Add(lamp);

        // The roof is 6 wide and rises from z = 3 at y = -4 to z = 6 at y = 2.
        document.AddObject(Surface(document, new Vector3(-6, -4, 3), new Vector3(0, -4, 3), new Vector3(0, 2, 6), new Vector3(-6, 2, 6)));

        // Each constructor enters its plant in PlugInState.Current.Plants, so the garage must
        // exist before the extension, whose constructor finds the garage by Guid and adds itself
        // to the garage's sub-plants. The list then holds the empty entry, South roof and Garage,
        // and the extension appears only as the garage's sub-plant.
        var south = new SurfaceGridElement("South roof", new[] { Fields(document, 0, 2), Fields(document, 1, 2) }, PartsList("South roof", 2, 2));
        var garage = new SurfaceGridElement("Garage", new[] { Fields(document, 3, 2) }, PartsList("Garage", 1, 2));
        var extension = new SurfaceGridElement("Garage extension", new[] { Fields(document, 4, 1) }, PartsList("Garage extension", 1, 1), garage);
        foreach (BaseObject plant in new BaseObject[] { south, garage, extension })
            document.AddObject(plant, terrain);
        return document;
    }

    static BMeshObject Mesh(string fileName, string product)
    {
        if (product == null)
            return new BMeshObject("Objects/" + fileName);
        // The product name is stored as UTF-8 bytes in an info chunk.
        return new BMeshObject("Objects/" + fileName, new FileChunk { ChunkID = BrivelinChunkIDs.CYG_CHUNK_ID_INFO, Data = Encoding.UTF8.GetBytes(product) });
    }

    public static BaseSurface Surface(Document document, params Vector3[] corners)
    {
        var outline = new Poly3 { Closed = true };
        outline.Points.AddRange(corners);
        // The plane is taken from the closed outline itself, and the surface references no other
        // object.
        return new BaseSurface(document, new Poly3ExList { new Poly3Ex(outline) }, new SurfaceProperties(), new List<Guid>(), new Plane(outline));
    }

    /// <summary>A row of 1 x 1.6 fields on a facade at y = 10.</summary>
    static SurfaceGridElementField[] Fields(Document document, int row, int count)
    {
        var fields = new SurfaceGridElementField[count];
        // Fields are 1 wide with a 0.1 gap between them, and rows are 1.6 high with a 0.1 gap. For
        // example, row 1, i = 1 spans x 1.1 to 2.1 and z 1.7 to 3.3.
        for (int i = 0; i < count; i++)
            fields[i] = new SurfaceGridElementField(Surface(document, new Vector3(i * 1.1, 10, row * 1.7), new Vector3(i * 1.1 + 1, 10, row * 1.7), new Vector3(i * 1.1 + 1, 10, row * 1.7 + 1.6), new Vector3(i * 1.1, 10, row * 1.7 + 1.6)));
        return fields;
    }

    /// <summary>One module a field, and the profiles and clamps that hold them.</summary>
    static BasePartsList PartsList(string name, int rows, int fields)
    {
        // Each module line gets its row as IndexX and its field as IndexY, while the profiles and
        // clamps get -1. For South roof (2 rows of 2 fields) this gives 4 modules, 4 profiles and
        // 2 * 2 * 1 = 4 mid clamps; for Garage extension (1 x 1) it gives 1 module, 2 profiles and
        // 0 mid clamps.
        var list = new BasePartsList(name);
        for (int x = 0; x < rows; x++)
            for (int y = 0; y < fields; y++)
                list.ItemList.Add(new PartsListItem(ArticleType.Module, "Module 400 W", 1, x, y));
        list.ItemList.Add(new PartsListItem(ArticleType.Profile, "Profile 40 x 40", 2 * rows, -1, -1));
        list.ItemList.Add(new PartsListItem(ArticleType.MidClamp, "Mid clamp", 2 * rows * (fields - 1), -1, -1));
        return list;
    }
}
