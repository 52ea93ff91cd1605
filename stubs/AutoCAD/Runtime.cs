// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.Runtime): only what the add-in calls.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Implemented by an add-in; the host creates it on load and calls Initialize.</summary>
    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    /// <summary>Names the command-line command that runs the method.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { }
    }
}
