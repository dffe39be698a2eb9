/*
 * Checks the item list plug-in in two ways: through TestHost, where the written CSV file is read
 * back, and directly through the reader, object list builder and report writer in ItemListSupport.
 * The host tests expect one ItemListReportData in the document's data objects to hold a run's
 * settings, the next run to reuse it, and Cancel to leave neither a file nor stored data. The rule
 * tests fix how header prefixes type CSV columns, how many mesh objects each scope of the sample
 * project yields, how the settings survive copying, cloning, binary serialization and the defaults
 * store, and the failure on an empty selection.
 */
using System;
using System.IO;
using System.Linq;
using Brivelin.CyCore;
using Brivelin.CyCore.Graphics3D;
using Brivelin.PlugIns.ItemList;
using Xunit;

public class ItemListTests
{
    [Fact]
    public void PlugInRegistersItsEntryWithItsResources()
    {
        var plugIn = new ItemList();
        var host = new TestHost(plugIn);

        // Single throws on none or several entries, so the plug-in must register exactly one.
        Assert.Equal("Item list...", host.Entries.Single().Text);
        Assert.Equal("Item list", plugIn.Name);
        // Only Description and Author joined together are checked, so either may be empty as long
        // as the other is not.
        Assert.False(string.IsNullOrEmpty(plugIn.Description + plugIn.Author));
        Assert.Equal("1.0.0.0", plugIn.Version);
    }

    [Fact]
    public void MenuEntryWritesOneRowPerFileNameAndReusesItsSettings()
    {
        var host = new TestHost(new ItemList());
        string file = Path.GetTempFileName();
        using (TestHost.AnswerDialogs(file))
            host.Click(0);

        var data = host.Document.DataObjects.OfType<ItemListReportData>().Single();
        string[] lines = File.ReadAllLines(file);
        // Each row is count, file name and name, then empty fields; Table.cyg shows its file name
        // in the Name column here, while the catalogue of the second run gives it Oak table.
        Assert.Equal("Count;FileName;Name;ArticleNumber;Description;Price", lines[0]);
        Assert.Contains("2;Tree.cyg;Maple;;;", lines);
        Assert.Contains("4;Chair.cyg;Office chair;;;", lines);
        Assert.Contains("1;Table.cyg;Table.cyg;;;", lines);
        // The header plus four rows, so one row of this run goes unchecked.
        Assert.Equal(5, lines.Length);

        // The second run starts from the stored settings: the catalogue and the selection scope.
        data.DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ItemList.csv");
        // The catalogue is looked up in the test's base directory, so ItemList.csv has to exist
        // there.
        data.SearchOptions = ItemListSearchOptions.Buildings;
        using (TestHost.AnswerDialogs(file))
            host.Click(0);

        // Assert.Same shows that the second run reused the stored ItemListReportData instead of
        // adding a new one, and Single shows that nothing else was stored.
        Assert.Same(data, host.Document.DataObjects.Single());
        lines = File.ReadAllLines(file);
        // The rows gain ArticleNumber, Price and Stock values, while Lamp.cyg's fields after Name
        // stay empty.
        Assert.Equal("Count;FileName;Name;ArticleNumber;Price;Stock", lines[0]);
        Assert.Contains("4;Chair.cyg;Office chair;A-100;49.9;12", lines);
        Assert.Contains("1;Table.cyg;Oak table;A-200;199;3", lines);
        Assert.Contains("1;Lamp.cyg;Lamp.cyg;;;", lines);
        // The header plus three rows whose counts 4 + 1 + 1 make 6; the Tree.cyg row of the first
        // run is left out by the Buildings scope.
        Assert.Equal(4, lines.Length);
    }

    [Fact]
    public void CancelWritesNothingAndOkUsesTheScopeAndCatalogueChosenInTheDialog()
    {
        var host = new TestHost(new ItemList());
        // A new name that does not exist yet, unlike GetTempFileName, which creates the file, so
        // File.Exists shows whether the cancelled run wrote anything.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
        using (TestHost.AnswerDialogs(file, form => form.DialogResult = System.Windows.Forms.DialogResult.Cancel))
            host.Click(0);

        Assert.False(File.Exists(file));
        // Cancel must also leave no report data in the document.
        Assert.Empty(host.Document.DataObjects);

        // A catalogue whose file name column has a space in its name.
        string catalogue = Path.GetTempFileName();
        // The #Stock column comes out in the header without its prefix, as the last assertion
        // shows.
        File.WriteAllText(catalogue, "File name;Name;#Stock\nLamp.cyg;Desk lamp;7\n");
        // Controls.Find with true also searches nested containers, so the controls are found
        // wherever they sit on the form.
        System.Action<System.Windows.Forms.Form> choose = form =>
        {
            ((System.Windows.Forms.ComboBox)form.Controls.Find("cmbSearchOptions", true).Single()).SelectedItem = ItemListSearchOptions.SelectedObjects;
            form.Controls.Find("txtDataFile", true).Single().Text = catalogue;
        };
        using (TestHost.AnswerDialogs(file, choose))
            host.Click(0);

        // Only the one selected object is written, with the catalogue's values for Lamp.cyg, and
        // the File name column keeps its space.
        Assert.Equal(new[] { "Count;File name;Name;Stock", "1;Lamp.cyg;Desk lamp;7" }, File.ReadAllLines(file));
    }
}

public class ItemListRuleTests
{
    [Fact]
    public void CsvReaderTypesColumnsByHeaderAndFillsOddValues()
    {
        string file = Path.GetTempFileName();
        // The prefix # makes a column int and #.# makes it double, and both are stripped from the
        // names; the rows hold plain values, empty values, unparsable text with a missing field,
        // and an extra field.
        File.WriteAllText(file, "Name;#Count;#.#Price;Note\nA;3;2;x\nB;;;\nC;abc;zz\nD;1;2;n;extra\n");

        var table = new ItemListSupport.CsvReader(file).Read();

        Assert.Equal(new[] { "Name", "Count", "Price", "Note" }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName));
        Assert.Equal(new[] { typeof(string), typeof(int), typeof(double), typeof(string) }, table.Columns.Cast<System.Data.DataColumn>().Select(c => c.DataType));
        Assert.Equal(new object[] { "A", 3, 2.0, "x" }, table.Rows[0].ItemArray);
        // Empty fields become 0, 0.0 and an empty string.
        Assert.Equal(new object[] { "B", 0, 0.0, "" }, table.Rows[1].ItemArray);
        // Row C has only three fields: the unparsable numbers become -1 and -1.0, and the missing
        // Note becomes DBNull.
        Assert.Equal(new object[] { "C", -1, -1.0, DBNull.Value }, table.Rows[2].ItemArray);
        // The fifth field of row D is dropped.
        Assert.Equal(new object[] { "D", 1, 2.0, "n" }, table.Rows[3].ItemArray);
    }

    [Theory]
    [InlineData(ItemListSearchOptions.All, 8)]
    [InlineData(ItemListSearchOptions.Buildings, 6)]
    [InlineData(ItemListSearchOptions.CurrentBuilding, 6)]
    [InlineData(ItemListSearchOptions.CurrentStory, 2)]
    [InlineData(ItemListSearchOptions.SelectedObjects, 1)]
    [InlineData(ItemListSearchOptions.Terrain, 2)]
    [InlineData(ItemListSearchOptions.User, 0)]
    public void ObjectListBuilderGathersTheMeshObjectsOfTheScope(ItemListSearchOptions scope, int count)
    {
        // Only BMeshObject is gathered, so each count is the number of mesh objects in the scope,
        // and User yields none.
        var types = new Brivelin.CyCore.Collections.TypeList { typeof(BMeshObject) };

        var objects = new ItemListSupport.ObjectListBuilder(types, Program.CreateSampleProject()).GetObjectList(scope);

        Assert.Equal(count, objects.Count);
    }

    [Fact]
    public void SettingsTravelByCopyCloneSerializationAndDefaults()
    {
        var data = new ItemListReportData { SearchOptions = ItemListSearchOptions.CurrentStory, DataFile = "catalogue.csv", ExportFile = "out.csv" };
        // Joins the four settings into one string, so that a single comparison covers all of them.
        Func<ItemListReportData, string> values = d => d.SearchOptions + "|" + d.DataFile + "|" + d.ExportFile + "|" + d.TemplateFile;

        var copy = new ItemListReportData();
        data.CopyValuesTo(copy);
        Assert.Equal(values(data), values(copy));
        Assert.Equal(values(data), values((ItemListReportData)data.Clone()));

        var stream = new MemoryStream();
        // The binary round trip needs ItemListReportData to be serializable and to keep all four
        // settings.
        var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
        formatter.Serialize(stream, data);
        stream.Position = 0;
        Assert.Equal(values(data), values((ItemListReportData)formatter.Deserialize(stream)));

        var args = new Brivelin.CyGUI.Base.CyDialogDefaultsEventArgs { ConfigCategory = new Brivelin.CyUtil.Configuration.CyConfigCategory() };
        var read = new ItemListReportData();
        // An empty configuration category still reads successfully and gives the defaults.
        Assert.True(read.ReadDefaults(args));
        // ItemListSearchOptions.All + "|" is "All|", four characters, so Substring(0, 4) checks
        // only that the default scope is All.
        Assert.Equal(ItemListSearchOptions.All + "|", values(read).Substring(0, 4));
        // Writing into the same category and reading it back must restore every setting.
        Assert.True(data.WriteDefaults(args));
        Assert.True(read.ReadDefaults(args));
        Assert.Equal(values(data), values(read));
        // Without a ConfigCategory the read reports failure.
        Assert.False(read.ReadDefaults(new Brivelin.CyGUI.Base.CyDialogDefaultsEventArgs()));
    }

    [Fact]
    public void EmptyScopeShowsNoObjectAndFails()
    {
        var data = new ItemListReportData { ExportFile = Path.GetTempFileName() };
        var writer = new ItemListSupport.ItemListReportWriter(new Brivelin.CyCore.Collections.BaseObjectCollList(), data, true);

        Brivelin.CyCore.Export.ExportError result;
        // Cleared first, so Last is the message raised by this write.
        TestHost.Messages.Clear();
        using (TestHost.AnswerDialogs(null))
            result = writer.Write(Brivelin.CyCore.Export.ExportMode.Automatic);

        // With an empty object list, Automatic mode ends in ExportError.General and shows the
        // strNoObject message.
        Assert.Equal(Brivelin.CyCore.Export.ExportError.General, result);
        Assert.Equal(ResourceHelper.GetString("strNoObject"), TestHost.Messages.Last());
    }
}
