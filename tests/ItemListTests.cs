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

        Assert.Equal("Item list...", host.Entries.Single().Text);
        Assert.Equal("Item list", plugIn.Name);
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
        Assert.Equal("Count;FileName;Name;ArticleNumber;Description;Price", lines[0]);
        Assert.Contains("2;Tree.cyg;Maple;;;", lines);
        Assert.Contains("4;Chair.cyg;Office chair;;;", lines);
        Assert.Contains("1;Table.cyg;Table.cyg;;;", lines);
        Assert.Equal(5, lines.Length);

        // The second run starts from the stored settings: the catalogue and the selection scope.
        data.DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ItemList.csv");
        data.SearchOptions = ItemListSearchOptions.Buildings;
        using (TestHost.AnswerDialogs(file))
            host.Click(0);

        Assert.Same(data, host.Document.DataObjects.Single());
        lines = File.ReadAllLines(file);
        Assert.Equal("Count;FileName;Name;ArticleNumber;Price;Stock", lines[0]);
        Assert.Contains("4;Chair.cyg;Office chair;A-100;49.9;12", lines);
        Assert.Contains("1;Table.cyg;Oak table;A-200;199;3", lines);
        Assert.Contains("1;Lamp.cyg;Lamp.cyg;;;", lines);
        Assert.Equal(4, lines.Length);
    }
}
