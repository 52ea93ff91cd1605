/*
 * Decides whether the ribbon's View button is enabled and, when clicked, opens the iOffice space
 * page for a floor in the default browser. Both CanExecute and Execute call GetSiteData, which
 * reads the server URL and floor id from an Xrecord in the working drawing's named objects
 * dictionary, so the result follows whichever drawing is current at each call. Execute builds the
 * page address from those two values and starts it only if it parses as an absolute http or https
 * URI.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Autodesk.Windows;
using Autodesk.AutoCAD.DatabaseServices;

namespace DWG2XMLRibbon
{
    public class ViewiOfficeCommandHandler : ICommand
    {
        /// <summary>
        /// A null URL and floor 0 are the defaults and mean no data.
        /// </summary>
        private class SiteData {
            public string ServerUrl
            {
                get; 
                set; 
            }
            public int idFloor
            {
                get;
                set;
            }
        };

        public bool CanExecute(object parameter)
        {
            SiteData sitedata = GetSiteData();

            // Enabled only when the floor id is non-zero and the URL is non-empty; Execute repeats
            // the same test.
            if (!(sitedata.idFloor == 0 || String.IsNullOrEmpty(sitedata.ServerUrl)))
                return true;
            return false;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SiteData sitedata = GetSiteData();

            if (!(sitedata.idFloor == 0 || String.IsNullOrEmpty(sitedata.ServerUrl)))
            {
                System.Diagnostics.Process process = new System.Diagnostics.Process();

                try
                {
                    process.StartInfo.UseShellExecute = true;
                    string url = String.Format("{0}/home.i#/space/spacedesktop?floorId={1}", sitedata.ServerUrl, sitedata.idFloor);
                    Uri uri;
                    // A string that is not absolute, or that has any scheme but http or https,
                    // returns without starting a process, since UseShellExecute would hand any
                    // string to the shell.
                    if (!Uri.TryCreate(url, UriKind.Absolute, out uri) ||
                        (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                        return;
                    process.StartInfo.FileName = url;
                    process.Start();
                }
                catch (Exception) { }
            } 
        }

        /// <summary>
        /// Reads NOD &gt; SELDEVO_DICT_3287 &gt; SELDEVO_SERVER_DATA. Any missing level gives empty
        /// data (null URL, floor 0), which disables the button.
        /// </summary>
        private SiteData GetSiteData()
        {
            SiteData sitedata = new SiteData();

            Database db = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            if (db != null)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    DBDictionary RootDict = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    if (RootDict != null && RootDict.Contains("SELDEVO_DICT_3287"))
                    {
                        ObjectId dictId = RootDict.GetAt("SELDEVO_DICT_3287");
                        if (!dictId.IsNull)
                        {
                            DBDictionary dict = (DBDictionary)tr.GetObject(dictId, OpenMode.ForRead);

                            if (dict != null && dict.Contains("SELDEVO_SERVER_DATA"))
                            {
                                ObjectId objId = dict.GetAt("SELDEVO_SERVER_DATA");
                                if (!objId.IsNull)
                                {
                                    Xrecord rec = (Xrecord)tr.GetObject(objId, OpenMode.ForRead);

                                    // The record is read as [0] version, [1] server URL and [3]
                                    // floor id; [2] is not read. Only version "1.0" with at least
                                    // four values is used, and any other version or a shorter
                                    // record falls through to empty data.
                                    TypedValue[] recValues = rec.Data.AsArray();

                                    string version = recValues[0].Value.ToString();
                                    switch (version)
                                    {
                                        case "1.0":
                                            if (recValues.Length >= 4)
                                            {
                                                sitedata.ServerUrl = Convert.ToString(recValues[1].Value);
                                                // Convert.ToInt32 throws on a non-numeric value, and
                                                // GetSiteData runs outside Execute's try, so that
                                                // exception leaves CanExecute or Execute.
                                                sitedata.idFloor = Convert.ToInt32(recValues[3].Value);

                                                return sitedata;
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // No data found
            return sitedata;
        }

    }
}
