/*
 * Exercises the surface editor's plant export, which writes a CSV file with one FacadeBitmap line
 * per plant and ArticleType lines for parts, and puts numbered PNG images beside it. The dialog's
 * treePlants tree selects the plants and sub-plants through the PlantListItem kept in each node's
 * Tag. PlantReportWriter is also driven directly: an unresolved plant is skipped, and Automatic
 * mode can end in Cancel without writing anything. The last test checks that copies of
 * PlantReportData own their lists, and each test writes into a folder of its own from NewFolder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brivelin.CyCore.Export;
using Brivelin.PlugIns.SurfaceEditor;
using Brivelin.PlugIns.SurfaceEditor.Export;
using Brivelin.PlugIns.SurfaceEditor.GridElements.Grid;
using Brivelin.PlugIns.SurfaceEditor.GridElements.PartsList;
using ReportExport;
using Xunit;

public class PlantExportTests
{
    /// <summary>
    /// A new empty folder on each call, so the image count and the empty-folder check see only this
    /// test's files.
    /// </summary>
    static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Single fails unless exactly one plant has this name.
    /// </summary>
    static SurfaceGridElement Plant(TestHost host, string name)
    {
        return host.Document.Objects.OfType<SurfaceGridElement>().Single(p => p.Name == name);
    }

    static string[] ListLines(string file)
    {
        // Keeps only the lines that begin a plant, one per exported plant.
        return File.ReadAllLines(file).Where(l => l.StartsWith("FacadeBitmap=")).ToArray();
    }

    [Fact]
    public void MenuEntryWritesThePartsListOfEachCheckedPlantWithItsImages()
    {
        var host = new TestHost(new SurfaceEditorPlugIn());
        string folder = NewFolder(), file = Path.Combine(folder, "plants.csv");

        using (TestHost.AnswerDialogs(file))
            host.Click(0);

        // Images take the export file's name plus a running number, so South roof's facade is
        // plants_1.png and Garage's is plants_6.png; plants_5.png, in between, belongs to a module
        // line, and the folder ends up with eight PNG files.
        Assert.Equal(new[] { "FacadeBitmap=plants_1.png;Name=South roof", "FacadeBitmap=plants_6.png;Name=Garage" }, ListLines(file));
        Assert.Contains("ArticleType=Module;ArticleName=Module 400 W;Amount=1;IndexX=1;IndexY=1;Image=plants_5.png", File.ReadAllLines(file));
        // The profile line carries -1 indexes and an empty Image field, unlike the module line
        // above.
        Assert.Contains("ArticleType=Profile;ArticleName=Profile 40 x 40;Amount=4;IndexX=-1;IndexY=-1;Image=", File.ReadAllLines(file));
        Assert.Equal(8, Directory.GetFiles(folder, "*.png").Length);
        // FromArgb(0, 0, 0) is opaque black, so the pixel at (10, 100) must have been drawn on,
        // not left white or transparent.
        using (var facade = new System.Drawing.Bitmap(Path.Combine(folder, "plants_1.png")))
            Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 0).ToArgb(), facade.GetPixel(10, 100).ToArgb());

        // The plant keeps its own parts list, without images.
        var items = Plant(host, "South roof").PartsListProps.PartsList.ItemList;
        // The plant's own list has six items, and none of them keeps an image after the export.
        Assert.Equal(6, items.Count);
        Assert.All(items, item => Assert.Null(item.Image));
    }

    [Fact]
    public void UncheckedPlantOrSubPlantIsLeftOut()
    {
        var host = new TestHost(new SurfaceEditorPlugIn());
        Guid south = Plant(host, "South roof").ObjectGuid;
        string file = Path.Combine(NewFolder(), "plants.csv");
        // Top-level nodes are plants, matched by the Guid of the PlantListItem in their Tag.
        Action<Form> uncheckSouth = form =>
        {
            var tree = (TreeView)form.Controls.Find("treePlants", true).Single();
            tree.Nodes.Cast<TreeNode>().Single(n => ((PlantListItem)n.Tag).Guid == south).Checked = false;
        };

        using (TestHost.AnswerDialogs(file, uncheckSouth))
            host.Click(0);

        // Numbering starts at 1 for the first plant written, so Garage, now the only one, gets
        // plants_1.png.
        Assert.Equal(new[] { "FacadeBitmap=plants_1.png;Name=Garage" }, ListLines(file));

        // The garage keeps only its checked sub-plants: none once its extension is unchecked.
        Guid garage = Plant(host, "Garage").ObjectGuid;
        // A PlantReportData of its own, whose dialog is shown directly instead of through the
        // host.
        var data = new PlantReportData();
        Action<Form> uncheckExtension = form =>
        {
            var tree = (TreeView)form.Controls.Find("treePlants", true).Single();
            tree.Nodes.Cast<TreeNode>().Single(n => ((PlantListItem)n.Tag).Guid == garage).Nodes[0].Checked = false;
        };
        using (TestHost.AnswerDialogs(file, uncheckExtension))
            data.ShowDialog();
        // With its child node unchecked, Garage's SubPlants list is empty.
        Assert.Empty(data.PlantsToExport.Single(p => p.Guid == garage).SubPlants);
    }

    [Fact]
    public void PlantThatNoLongerResolvesIsSkippedAndCancelWritesNothing()
    {
        var host = new TestHost(new SurfaceEditorPlugIn());
        string folder = NewFolder(), file = Path.Combine(folder, "plants.csv");
        var data = new PlantReportData { ExportFile = file };
        // A random Guid that no object in the document has.
        data.PlantsToExport.Add(new PlantListItem("Gone", Guid.NewGuid()));
        // Garage's item is taken from PlugInState.Current.Plants, so it belongs to the plant in
        // the host's document.
        data.PlantsToExport.Add(PlugInState.Current.Plants.Single(p => p.Guid == Plant(host, "Garage").ObjectGuid));

        // With AnswerDialogs(null), Automatic mode ends in Cancel, and the folder stays empty,
        // without even the CSV file.
        using (TestHost.AnswerDialogs(null))
            Assert.Equal(ExportError.Cancel, new PlantReportWriter(data).Write(ExportMode.Automatic));
        Assert.Empty(Directory.GetFiles(folder));

        // File mode writes to ExportFile and skips the unresolved item, so only Garage is listed,
        // again as plants_1.png.
        Assert.Equal(ExportError.None, new PlantReportWriter(data).Write(ExportMode.File));
        Assert.Equal(new[] { "FacadeBitmap=plants_1.png;Name=Garage" }, ListLines(file));
    }

    [Fact]
    public void CopyAndCloneGetListsOfTheirOwn()
    {
        var data = new PlantReportData { ExportFile = "plants.csv" };
        var partsList = new BasePartsList("Roof");
        partsList.ItemList.Add(new PartsListItem(ArticleType.Module, "Module", 1, 0, 0));
        data.PlantsList.Add(partsList);
        data.PlantsToExport.Add(new PlantListItem("Roof", Guid.NewGuid()));

        var copy = new PlantReportData();
        data.CopyValuesTo(copy);
        // The copy and the clone are changed in the same way; the checks after the loop show that
        // the original is untouched.
        foreach (var other in new[] { copy, (PlantReportData)data.Clone() })
        {
            Assert.Equal("plants.csv", other.ExportFile);
            other.PlantsList[0].ItemList.Clear();
            other.PlantsToExport[0].SubPlants.Add(Guid.NewGuid());
            // Clearing the items keeps the parts list's own name.
            Assert.Equal("Roof", other.PlantsList[0].Name);
        }

        // The original still has its one item and no sub-plants, so neither list was shared.
        Assert.Single(data.PlantsList[0].ItemList);
        Assert.Empty(data.PlantsToExport[0].SubPlants);
    }
}
