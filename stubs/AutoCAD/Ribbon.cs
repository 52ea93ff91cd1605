// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.Ribbon and Autodesk.Windows): only what the
// add-in calls. Images and orientation are plain objects, so that no WPF type is needed to load it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Autodesk.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    public static class RibbonServices
    {
        public static RibbonPaletteSet RibbonPaletteSet { get; private set; }

        public static RibbonPaletteSet CreateRibbonPaletteSet()
        {
            if (RibbonPaletteSet == null)
                RibbonPaletteSet = new RibbonPaletteSet();
            return RibbonPaletteSet;
        }
    }

    /// <summary>The palette that shows the ribbon. AutoCAD raises Loaded when it loads the palette;
    /// this stand-in shows none, so it never does.</summary>
    public class RibbonPaletteSet
    {
        public RibbonControl RibbonControl { get; } = new RibbonControl();

        public event EventHandler Loaded;
    }
}

namespace Autodesk.Windows
{
    public class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = new List<RibbonTab>();

        public RibbonTab FindTab(string id) { return Tabs.FirstOrDefault(t => t.Id == id); }
    }

    public class RibbonTab
    {
        public string Title { get; set; }
        public string Id { get; set; }
        public bool IsActive { get; set; }
        public List<RibbonPanel> Panels { get; } = new List<RibbonPanel>();
    }

    public class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        public string Title { get; set; }
        public string Id { get; set; }
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public enum RibbonItemSize { Standard, Large }

    public class RibbonItem
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public object LargeImage { get; set; }
        public object ToolTip { get; set; }
        public RibbonItemSize Size { get; set; }
    }

    /// <summary>An item that runs its CommandHandler, with itself as the parameter, when clicked.</summary>
    public class RibbonCommandItem : RibbonItem
    {
        public object CommandParameter { get; set; }
        public ICommand CommandHandler { get; set; }
    }

    public class RibbonButton : RibbonCommandItem
    {
        public object Orientation { get; set; }
    }

    public class RibbonMenuButton : RibbonButton
    {
        public List<RibbonItem> Items { get; } = new List<RibbonItem>();
    }

    public class RibbonMenuItem : RibbonCommandItem { }

    public class RibbonSeparator : RibbonItem { }

    public class RibbonTextBox : RibbonCommandItem
    {
        public string TextValue { get; set; }
    }
}
