// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.ApplicationServices): only what the add-in
// calls, plus what a host needs to open a drawing and read its command line.
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
        static readonly Dictionary<string, object> systemVariables = new Dictionary<string, object>();

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        public static object GetSystemVariable(string name)
        {
            object value;
            systemVariables.TryGetValue(name, out value);
            return value;
        }

        public static void SetSystemVariable(string name, object value)
        {
            systemVariables[name] = value;
        }
    }

    /// <summary>The open drawings; the active one's database is the working database.</summary>
    public class DocumentCollection
    {
        Document active;

        public event EventHandler<DocumentCollectionEventArgs> DocumentActivated;

        public Document MdiActiveDocument
        {
            get { return active; }
            set
            {
                active = value;
                HostApplicationServices.WorkingDatabase = value == null ? null : value.Database;
                if (DocumentActivated != null)
                    DocumentActivated(this, new DocumentCollectionEventArgs());
            }
        }
    }

    public class DocumentCollectionEventArgs : EventArgs { }

    /// <summary>A drawing: its database and the strings queued on its command line.</summary>
    public class Document
    {
        public Database Database { get; } = new Database();

        public List<string> CommandLine { get; } = new List<string>();

        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            CommandLine.Add(command);
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager
        {
            get { return ApplicationServices.Application.DocumentManager; }
        }
    }
}
