/*
 * Opens the web page for the floor linked to the current drawing. The server address and floor id
 * are read from an Xrecord stored under a nested dictionary in the drawing's named objects
 * dictionary. CanExecute and Execute each re-read that record through GetSiteData, and either of
 * them succeeds only when a nonzero floor id and a non-empty URL were found.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Diagnostics;

using Autodesk.AutoCAD.DatabaseServices;

namespace DWG2XMLRibbon
{
    public class ViewiOfficeCommandHandler :  System.Windows.Input.ICommand
    {

        public bool CanExecute(object parameter)
        {
            // The drawing database is read on every query, so the result follows whichever drawing
            // is current.
            SiteData sd = GetSiteData();
            // A floor id of 0 is the default left by GetSiteData when no record was read, so it
            // counts as no data.
            if (sd.idFloor != 0 && ! String.IsNullOrEmpty(sd.ServerUrl))
                return true;
            return false;
        }
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            SiteData sd = GetSiteData();
            if (sd.idFloor != 0 && ! String.IsNullOrEmpty(sd.ServerUrl))
            {

                Process p = new Process();

                try
                {
                    // Shell execution hands the URL to the system's default handler instead of
                    // running it as a program.
                    p.StartInfo.UseShellExecute = true;
                    // For example, floor 12 yields a link ending in "spacedesktop?floorId=12"
                    // appended to the stored server address.
                    string link = String.Format("{0}/home.i#/space/spacedesktop?floorId={1}", sd.ServerUrl, sd.idFloor);
                    Uri uri;
                    // Only absolute http or https links are launched; anything else returns
                    // without starting a process.
                    if (!Uri.TryCreate(link, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                        return;
                    p.StartInfo.FileName = link;
                    p.Start();
                }
                catch (Exception)
                {
                    
                }
            }
        }

        /// <summary>
        /// Walks named objects dictionary, then the nested dictionary, then the Xrecord, returning
        /// a SiteData with a null URL and floor 0 whenever a step is missing. The transaction is
        /// only read from and is disposed without a commit.
        /// </summary>
        private SiteData GetSiteData()
        {
            SiteData sd = new SiteData();


            Database db = HostApplicationServices.WorkingDatabase;
            if (db != null)
            {
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    DBDictionary nod = (DBDictionary)tr.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    if (nod != null)
                    {
                        if (nod.Contains("SOFTSPACE_DICT_3287"))
                        {
                            ObjectId idDict = nod.GetAt("SOFTSPACE_DICT_3287");
                            if (!idDict.IsNull) // DBDictionary
                            {
                                DBDictionary dict = (DBDictionary)tr.GetObject(idDict, OpenMode.ForRead);
                                if (dict != null && dict.Contains("SOFTSPACE_SERVER_DATA"))
                                {
                                    ObjectId idData = dict.GetAt("SOFTSPACE_SERVER_DATA");
                                    if (!idData.IsNull)
                                    {
                                        Xrecord data = (Xrecord)tr.GetObject(idData, OpenMode.ForRead);

                                        TypedValue [] vals = data.Data.AsArray();
                                        // The first value is a version string, and only "1.0" is
                                        // understood. Other versions, or a "1.0" record with fewer
                                        // than four values, leave the empty result.
                                        string sVersion = vals[0].Value.ToString();

                                        switch (sVersion)
                                        {
                                            case "1.0":
                                                {
                                                    if (vals.Length >= 4)
                                                    {
                                                        // In version 1.0 the URL is at index 1 and the floor
                                                        // id at index 3. Index 2 is not read.
                                                        sd.ServerUrl = Convert.ToString(vals[1].Value);
                                                        sd.idFloor = Convert.ToInt32(vals[3].Value);
                                                        return sd;
                                                    }
                                                }
                                                break;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return sd;
        }

        #region Помошные методы и классы

        private class SiteData
        {
            public string ServerUrl { get; set; }
            public int idFloor { get; set; }
        }

        #endregion
    }
}
