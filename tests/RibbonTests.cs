using System.Linq;
using System.Resources;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Windows;
using DWG2XMLRibbon;
using Xunit;

// Runs against either part: SOFTSPACE is defined for the second one, whose drawings keep their
// server data under other keys.
public class RibbonTests
{
#if SOFTSPACE
    const string Prefix = "SOFTSPACE";
#else
    const string Prefix = "SELDEVO";
#endif

    [Fact]
    public void ButtonAndMenuItemSendTheirCommandToTheActiveDrawing()
    {
        Document doc = Open();
        RibbonButton export = new RibbonButton { CommandParameter = "iofficeExportToFile ", CommandHandler = new AdskCommandHandler() };
        RibbonMenuItem overkill = new RibbonMenuItem { CommandParameter = "_-Overkill All \n\n", CommandHandler = new AdskCommandHandler() };

        export.CommandHandler.Execute(export);
        overkill.CommandHandler.Execute(overkill);

        Assert.Equal(new[] { "iofficeExportToFile ", "_-Overkill All \n\n" }, doc.CommandLine);

        // With no drawing open, a click sends nothing and does not throw.
        Application.DocumentManager.MdiActiveDocument = null;
        export.CommandHandler.Execute(export);
        overkill.CommandHandler.Execute(overkill);
    }

    [Fact]
    public void ViewIsEnabledByTheDrawingsServerData()
    {
        Open("1.0", "http://127.0.0.1:8080", "site", 12);

        Assert.True(new ViewiOfficeCommandHandler().CanExecute(null));
    }

    [Theory]
    [InlineData()]
    [InlineData("2.0", "http://127.0.0.1:8080", "site", 12)]
    [InlineData("1.0", "http://127.0.0.1:8080", "site")]
    [InlineData("1.0", "http://127.0.0.1:8080", "site", 0)]
    [InlineData("1.0", "", "site", 12)]
    public void ViewIsDisabledWithoutUsableServerData(params object[] values)
    {
        Open(values);

        Assert.False(new ViewiOfficeCommandHandler().CanExecute(null));
    }

    [Fact]
    public void EveryRibbonIconIsEmbedded()
    {
        ResourceManager icons = new ResourceManager("DWG2XMLRibbon.g", typeof(Command).Assembly);

        Assert.All(new[] { "roomlist", "analyze", "export", "settings", "openfrom", "sendto", "move_scenario", "shortcuts", "about" },
            name => Assert.NotNull(icons.GetStream("icons/" + name + ".png")));
    }

    /// <summary>Makes a new drawing active; given values, it stores them as the server data.</summary>
    static Document Open(params object[] values)
    {
        Document doc = new Document();
        if (values.Length > 0)
        {
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                DBDictionary nod = (DBDictionary)tr.GetObject(doc.Database.NamedObjectsDictionaryId, OpenMode.ForWrite);
                DBDictionary dict = new DBDictionary();
                nod.SetAt(Prefix + "_DICT_3287", dict);
                dict.SetAt(Prefix + "_SERVER_DATA", new Xrecord { Data = new ResultBuffer(values.Select(v => new TypedValue(1, v)).ToArray()) });
            }
        }
        Application.DocumentManager.MdiActiveDocument = doc;
        return doc;
    }
}
