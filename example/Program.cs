/*
 * Acts as the host for one add-in: the drawing is made active first, then the add-in is loaded and
 * initialized, so its ribbon exists when the palette set is read. Print walks tabs, panels and
 * menus depth-first and fills the shared items list, which the click loop then searches. Terminate
 * runs only after every click and the command-line dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;

/// <summary>
/// Does AutoCAD's part on the stand-in: opens a drawing, loads the add-in DLL given as the first
/// argument as NETLOAD does, prints the ribbon it built, clicks the items named by the other
/// arguments and prints what the drawing's command line received.
/// </summary>
static class Program
{
    static void Main(string[] args)
    {
        Document doc = new Document();
        // Setting this also sets the working database, so Initialize and the handlers see an open
        // drawing.
        Application.DocumentManager.MdiActiveDocument = doc;

        // First throws if the assembly has no type implementing IExtensionApplication.
        Type start = Assembly.LoadFrom(args[0]).GetTypes().First(t => typeof(IExtensionApplication).IsAssignableFrom(t));
        IExtensionApplication app = (IExtensionApplication)Activator.CreateInstance(start);
        Console.WriteLine("NETLOAD {0}: {1}.Initialize()", args[0], start.FullName);
        app.Initialize();

        List<RibbonCommandItem> items = new List<RibbonCommandItem>();
        // Relies on Initialize having called CreateRibbonPaletteSet; until then RibbonPaletteSet
        // is null.
        foreach (RibbonTab tab in RibbonServices.RibbonPaletteSet.RibbonControl.Tabs)
        {
            Console.WriteLine("Tab {0} ({1})", tab.Title, tab.Id);
            foreach (RibbonPanel panel in tab.Panels)
            {
                Console.WriteLine("  Panel {0}", panel.Source.Title);
                foreach (RibbonItem item in panel.Source.Items)
                    Print(item, "    ", items);
            }
        }

        foreach (string text in args.Skip(1))
        {
            // Matches the exact Text; when two items share a name, the first one printed is
            // clicked.
            RibbonCommandItem item = items.FirstOrDefault(i => i.Text == text);
            if (item == null)
                Console.WriteLine("Click {0}: no such item", Escape(text));
            else if (!item.CommandHandler.CanExecute(item))
                Console.WriteLine("Click {0}: disabled", Escape(text));
            else
            {
                Console.WriteLine("Click {0}", Escape(text));
                item.CommandHandler.Execute(item);
            }
        }

        Console.WriteLine("Command line received:");
        foreach (string command in doc.CommandLine)
            Console.WriteLine("  [{0}]", Escape(command));
        app.Terminate();
    }

    static void Print(RibbonItem item, string indent, List<RibbonCommandItem> items)
    {
        // Only command items with a handler are collected; a menu button can be collected and also
        // recursed into below.
        RibbonCommandItem command = item as RibbonCommandItem;
        if (command != null && command.CommandHandler != null)
        {
            items.Add(command);
            Console.WriteLine("{0}{1}: [{2}] CanExecute={3}", indent, Escape(item.Text),
                Escape(command.CommandParameter as string), command.CommandHandler.CanExecute(command));
        }
        else
            Console.WriteLine("{0}{1}", indent, item is RibbonSeparator ? "----" : Escape(item.Text));

        RibbonMenuButton menu = item as RibbonMenuButton;
        if (menu != null)
            foreach (RibbonItem menuItem in menu.Items)
                Print(menuItem, indent + "  ", items);
    }

    static string Escape(string text)
    {
        // Null prints as empty, and "_-Overkill All \n\n" prints as "_-Overkill All \\n\\n",
        // keeping each entry on one line.
        return text == null ? "" : text.Replace("\n", "\\n");
    }
}
