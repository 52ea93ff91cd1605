/*
 * Hooks the add-in into AutoCAD start-up. Initialize creates the ribbon palette set, subscribes to
 * its Loaded event and to document activation, and builds the tab once. It then makes sure the
 * add-in's own folder is listed in the TRUSTEDPATHS system variable. A single Command instance
 * held in a field serves the event handlers and is replaced when the palette loads.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Ribbon;
using System.IO;

namespace DWG2XMLRibbon
{
    /// <summary>
    /// Runs when the add-in loads; builds the ribbon tab, and re-adds it when the ribbon palette
    /// loads or a drawing is activated without it.
    /// </summary>
    public class Initialization : IExtensionApplication
    {
        Command cmd;
        #region IExtensionApplication Members

        public void Initialize()
        {
            // Must run before RibbonPaletteSet is read on the next line.
            RibbonServices.CreateRibbonPaletteSet();

            // The palette may not exist yet at Initialize, so the tab is built again once it
            // loads, if it is missing.
            RibbonServices.RibbonPaletteSet.Loaded += RibbonPaletteSet_Loaded;
         
            Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentActivated +=
                DocumentManager_DocumentActivated;

            cmd = new Command();
            cmd.DoIt();

            FixTrustedLocation();
        }
        
        

        private void DocumentManager_DocumentToBeActivated(object sender, DocumentCollectionEventArgs e)
        {
            if (cmd != null)
                cmd.UpdateLayout();
        }

        private void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            if (cmd != null)
                cmd.UpdateLayout();
        }

        private void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e)
        {
            if (cmd != null)
                cmd.UpdateLayout();
        }

        void RibbonPaletteSet_Loaded(object sender, EventArgs e)
        {
            // A fresh Command replaces the one built in Initialize; UpdateLayout only rebuilds
            // when the tab is missing.
            cmd = new Command();
            cmd.UpdateLayout();
        }

        public void Terminate()
        {
            
        }

        private void FixTrustedLocation()
        {
            // Any exception leaves TRUSTEDPATHS as it was.
            try
            {
                string trustedPaths = (string)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("TRUSTEDPATHS");
                // Gets the folder of the loaded assembly; CodeBase is a file URI, so it goes
                // through Uri to get a local path.
                string dll_path = Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                bool fixIt = false;

                if (String.IsNullOrEmpty(trustedPaths))
                {
                    trustedPaths = dll_path;
                    fixIt = true;
                }
                else if (trustedPaths.IndexOf(dll_path) == -1)
                {
                    if (trustedPaths[trustedPaths.Length - 1] != ';')
                        trustedPaths += ";";
                    trustedPaths += dll_path;
                    fixIt = true;
                }
                if (fixIt)
                    Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("TRUSTEDPATHS", trustedPaths);
            }
            catch (System.Exception)
            {
            }
        }

        #endregion
    }
}
