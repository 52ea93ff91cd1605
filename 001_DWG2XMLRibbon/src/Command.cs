/*
 * Builds the SeldeVo ribbon tab and its Analyze, Export, iOffice, Utils and Help panels, wiring
 * each button or menu item to a handler that runs a command string. DoIt adds the tab first and
 * then fills it panel by panel, in their left-to-right order. UpdateLayout rebuilds the tab
 * through DoIt when no tab with the shared id is found; otherwise, if that tab is showing, it asks
 * WPF to re-query command states. Icons are PNG streams in the assembly's WPF resources, read
 * through one lazily created ResourceManager shared by all instances.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Resources;
using System.Windows.Media;
using System.Collections.Generic;


namespace DWG2XMLRibbon
{
    public sealed class Command
    {
        /// <summary>
        /// This id is how UpdateLayout finds the tab to decide whether to rebuild it, while DoIt
        /// adds a new tab on every call without looking for an existing one.
        /// </summary>
        const string MY_TAB_ID = "SELDEVO_TAB_ID";
        /// <summary>
        /// Set by DoIt to the palette's ribbon control; nothing else in the class reads it.
        /// </summary>
        RibbonControl ribCntrl;

        /// <summary>
        /// Static, so one manager serves every Command instance; it stays null until RsManager is
        /// first read.
        /// </summary>
        private static ResourceManager rsManager;

        private static ResourceManager RsManager
        {
            get
            {
                if (rsManager == null)
                {
                    // The base name "<assembly name>.g" is the resource set WPF builds from files
                    // marked as Resource, keyed by relative paths such as "icons/about.png".
                    string projectName = Assembly.GetExecutingAssembly().GetName().Name;
                    string baseName = string.Format("{0}.g", projectName);

                    rsManager = new ResourceManager(baseName, typeof(Command).Assembly);
                }
                return rsManager;
            }
        }

        // Called when document activated/became current and when the ribbon palette loads

        public void UpdateLayout()
        {
            // Reads the ribbon afresh on each call rather than using the ribCntrl field, which is
            // only set once DoIt has run.
            RibbonControl ribbonControl = RibbonServices.RibbonPaletteSet.RibbonControl;
            RibbonTab rTab = ribbonControl.FindTab(MY_TAB_ID);

            // Only when the tab exists and is showing: InvalidateRequerySuggested raises WPF's
            // RequerySuggested event, so command sources listening to it check CanExecute again.
            if (rTab != null && rTab.IsActive)
            {
                // update server button state
                CommandManager.InvalidateRequerySuggested();
            }

            // The tab is missing, so DoIt rebuilds it and any exception is swallowed. DoIt adds
            // the tab before its panels, so a failure partway leaves a partial tab that FindTab
            // then finds, and later calls do not retry.
            if (rTab == null)
            {
                // reload our ribbon
                try { DoIt(); }
                catch { }
            }
        }

        /// <summary>
        /// Looks up "icons/&lt;name&gt;" and decodes it as PNG. For a name not in the set,
        /// GetStream returns null and the decoder throws, which stops DoIt in the middle of
        /// building panels.
        /// </summary>
        static ImageSource GetImageSource(string imgName)
        {
            string format = string.Format("icons/{0}", imgName);
            var stream = RsManager.GetStream(format);

            PngBitmapDecoder decoder = new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
            return decoder.Frames[0];
        }

        /// <summary>
        /// Registered as an AutoCAD command, so typing CreateDWG2XMLRibbon also runs it;
        /// Initialization and UpdateLayout call it directly.
        /// </summary>
        [CommandMethod("CreateDWG2XMLRibbon")]
        public void DoIt()
        {
            ribCntrl = RibbonServices.RibbonPaletteSet.RibbonControl;

            RibbonTab rTab = new RibbonTab();
            rTab.Title = "SeldeVo";
            rTab.Id = MY_TAB_ID;
            // The tab joins the ribbon before any panel exists; the panels attach to this tab
            // object afterwards.
            ribCntrl.Tabs.Add(rTab);
            
            // The call order sets the left-to-right order of the panels on the tab.
            addDesignPanel(rTab);
            addAnalyzePanel(rTab);
            addExportPanel(rTab);
            addiOfficeServerPanel(rTab);
            addUtilsPanel(rTab);
            addHelpPanel(rTab);

        }

        void addDesignPanel(RibbonTab ribTab)
        {
        }

        /// <summary>
        /// Each panel follows the same pattern: a RibbonPanelSource holds the title and items, and
        /// a RibbonPanel hosts that source on the tab.
        /// </summary>
        void addAnalyzePanel(RibbonTab ribTab)
        {
            // Create the panel source
            RibbonPanelSource pSource = new RibbonPanelSource();
            pSource.Title = "Analyze";
            pSource.Id = "SeldeVo_Analyze";

            // Specify the panel library at the ribbon tab
            RibbonPanel panel = new RibbonPanel();
            panel.Source = pSource;
            ribTab.Panels.Add(panel);

            // Create the button for the room list
            RibbonButton roomList = new RibbonButton();
            roomList.Text = "Room List";
            // The trailing space acts as Enter on the AutoCAD command line, so the command name is
            // submitted and not just typed.
            roomList.CommandParameter = "iofficeroomlistdlg ";
            roomList.ShowText = true;
            // AdskCommandHandler takes the clicked button as its parameter and sends that button's
            // CommandParameter, so the string set above is what runs.
            roomList.CommandHandler = new AdskCommandHandler();
            roomList.Orientation = System.Windows.Controls.Orientation.Vertical;
            roomList.LargeImage = GetImageSource("roomlist.png");
            roomList.ShowImage = true;
            // Large size with vertical orientation shows the icon above the label.
            roomList.Size = RibbonItemSize.Large;

            // Create the button for the analysis
            RibbonButton analyzeRooms = new RibbonButton();
            analyzeRooms.Text = "Analyze Rooms";
            analyzeRooms.CommandParameter = "iofficconvertdlg ";
            analyzeRooms.ShowText = true;
            analyzeRooms.CommandHandler = new AdskCommandHandler();
            analyzeRooms.Orientation = System.Windows.Controls.Orientation.Vertical;
            analyzeRooms.LargeImage = GetImageSource("analyze.png");
            analyzeRooms.ShowImage = true;
            analyzeRooms.Size = RibbonItemSize.Large;

            pSource.Items.Add(roomList);
            pSource.Items.Add(analyzeRooms);
        }


        void addExportPanel(RibbonTab ribTab)
        {
            // Create the panel source
            RibbonPanelSource pSource = new RibbonPanelSource();
            pSource.Title = "Export";
            pSource.Id = "SeldeVo_Export";

            // Specify the panel library at the ribbon tab
            RibbonPanel panel = new RibbonPanel();
            panel.Source = pSource;
            ribTab.Panels.Add(panel);

            // Create the button for the export
            RibbonButton runProgram = new RibbonButton();
            runProgram.Text = "Export";
            runProgram.CommandParameter = "iofficeExportToFile ";
            runProgram.ShowText = true;
            runProgram.CommandHandler = new AdskCommandHandler();
            runProgram.Orientation = System.Windows.Controls.Orientation.Vertical;
            runProgram.LargeImage = GetImageSource("export.png");
            runProgram.ShowImage = true;
            runProgram.Size = RibbonItemSize.Large;

            // Create the button for the export settings
            RibbonButton exportSettings = new RibbonButton();
            exportSettings.Text = "Settings";
            exportSettings.CommandParameter = "iofficeexpdlg ";
            exportSettings.ShowText = true;
            exportSettings.CommandHandler = new AdskCommandHandler();
            exportSettings.Orientation = System.Windows.Controls.Orientation.Vertical;
            exportSettings.LargeImage = GetImageSource("settings.png");
            exportSettings.ShowImage = true;
            exportSettings.Size = RibbonItemSize.Large;

            pSource.Items.Add(runProgram);
            pSource.Items.Add(exportSettings);
        }


        /// <summary>
        /// Mixes two command-string buttons with a View button whose enabled state comes from data
        /// stored in the drawing.
        /// </summary>
        void addiOfficeServerPanel(RibbonTab ribTab)
        {
            // Create the panel source
            RibbonPanelSource pSource = new RibbonPanelSource();
            pSource.Title = "iOffice";
            pSource.Id = "SeldeVo_iOffice";

            // Specify the panel library at the ribbon tab
            RibbonPanel panel = new RibbonPanel();
            panel.Source = pSource;
            ribTab.Panels.Add(panel);

            // Create the button for the open from iOffice
            RibbonButton openFrom = new RibbonButton();
            // The newline splits the label over two lines under the large icon.
            openFrom.Text = "Open from\niOffice";
            openFrom.CommandParameter = "iofficeOpenFrom ";
            openFrom.ShowText = true;
            openFrom.CommandHandler = new AdskCommandHandler();
            openFrom.Orientation = System.Windows.Controls.Orientation.Vertical;
            openFrom.LargeImage = GetImageSource("openfrom.png");
            openFrom.ShowImage = true;
            openFrom.Size = RibbonItemSize.Large;

            // Create the button for the send to iOffice
            RibbonButton sendTo = new RibbonButton();
            sendTo.Text = "Send to\niOffice";
            sendTo.CommandParameter = "iofficeSendTo ";
            sendTo.ShowText = true;
            sendTo.CommandHandler = new AdskCommandHandler();
            sendTo.Orientation = System.Windows.Controls.Orientation.Vertical;
            sendTo.LargeImage = GetImageSource("sendto.png");
            sendTo.ShowImage = true;
            sendTo.Size = RibbonItemSize.Large;

            // Create the button for the view button
            RibbonButton view = new RibbonButton();
            view.Id = "SeldeVo_iOffice_View";
            view.Text = "View in\niOffice";
            view.ShowText = true;
            // Has no CommandParameter, because this handler ignores its parameter; its CanExecute
            // decides from the working drawing's stored server data whether the button is enabled.
            view.CommandHandler = new ViewiOfficeCommandHandler();
            view.Orientation = System.Windows.Controls.Orientation.Vertical;
            view.LargeImage = GetImageSource("move_scenario.png");
            view.ShowImage = true;
            view.Size = RibbonItemSize.Large;

            pSource.Items.Add(openFrom);
            pSource.Items.Add(sendTo);
            pSource.Items.Add(view);
        }

        void addUtilsPanel(RibbonTab ribTab)
		{
			// Create the panel source
			RibbonPanelSource pSource = new RibbonPanelSource();
			pSource.Title = "Utils";
			pSource.Id = "SeldeVo_Utils";
			
			// Specify the panel library at the ribbon tab
			RibbonPanel panel = new RibbonPanel();
			panel.Source = pSource;
			ribTab.Panels.Add(panel);
			
			// DropDown button with shortcuts
			RibbonMenuButton ddShortButton = new RibbonMenuButton();
			ddShortButton.Text = "Shortcuts";
			ddShortButton.Size = RibbonItemSize.Large;
			ddShortButton.ShowText = true;
			ddShortButton.Orientation = System.Windows.Controls.Orientation.Vertical;
			ddShortButton.LargeImage = GetImageSource("shortcuts.png");
			
			pSource.Items.Add(ddShortButton);
			
			// Overkill: Removes duplicate objects.
			RibbonMenuItem runoverkill = new RibbonMenuItem();
			// The leading underscore asks for the English command name and the hyphen for its
			// command-line form; "All" selects everything, and each "\n" acts as an Enter keypress
			// at the prompts that follow.
			runoverkill.CommandParameter = "_-Overkill All \n\n";
			runoverkill.CommandHandler = new AdskCommandHandler();
			runoverkill.ToolTip = "Removes duplicate objects.";
			runoverkill.Text = "Overkill";	
			ddShortButton.Items.Add(runoverkill);
			
			// Audit: Evaluates the integrity of a drawing and correct some errors.
			RibbonMenuItem audit = new RibbonMenuItem();
			// Audit, Purge, Extents and Lineweight run custom commands instead of the built-in
			// ones, each ended by a space.
			audit.CommandParameter = "iofficeDrawingAudit ";
			audit.CommandHandler = new AdskCommandHandler();
			audit.ToolTip = "Evaluates the integrity of a drawing and correct some errors.";
			audit.Text = "Audit";	
			ddShortButton.Items.Add(audit);
			
			// Purge: Removes unused named items, such as block definitions and layers, from the drawing.
			RibbonMenuItem purge = new RibbonMenuItem();
			purge.CommandParameter = "iofficeDrawingPurge ";
			purge.CommandHandler = new AdskCommandHandler();
			purge.ToolTip = "Removes unused named items, such as block definitions and layers, from the drawing.";
			purge.Text = "Purge";	
			ddShortButton.Items.Add(purge);
			
			// Add the menu separator
			ddShortButton.Items.Add(new RibbonSeparator());
			
			// Units: Controls coordinate and angle display formats and precision.
			RibbonMenuItem units = new RibbonMenuItem();
			// A built-in command, with the underscore asking for its English name.
			units.CommandParameter = "_UNITS ";
			units.CommandHandler = new AdskCommandHandler();
			units.ToolTip = "Controls coordinate and angle display formats and precision.";
			units.Text = "Units";	
			ddShortButton.Items.Add(units);
			
			// Extents: Zooms out to see entire drawing.
			RibbonMenuItem zoe = new RibbonMenuItem();
			zoe.CommandParameter = "iofficeDrawingExtents ";
			zoe.CommandHandler = new AdskCommandHandler();
			zoe.ToolTip = "Zooms out to see entire drawing.";
			zoe.Text = "Extents";	
			ddShortButton.Items.Add(zoe);
			
			// Add the menu separator
			ddShortButton.Items.Add(new RibbonSeparator());
			
			// Lineweight: Changes all Lineweight to default.
			RibbonMenuItem lineweight = new RibbonMenuItem();
			lineweight.CommandParameter = "iofficeDrawingLineweight ";
			lineweight.CommandHandler = new AdskCommandHandler();
			lineweight.ToolTip = "Changes all Lineweight to default.";
			lineweight.Text = "Lineweight";	
			ddShortButton.Items.Add(lineweight);
		}

        /// <summary>
        /// Holds a single About button; like every icon, its image must exist in the resource set
        /// or the build stops here.
        /// </summary>
        void addHelpPanel(RibbonTab ribTab)
        {
            // Create the panel source
            RibbonPanelSource pSource = new RibbonPanelSource();
            pSource.Title = "Help";
            pSource.Id = "SeldeVo_Help";

            // Specify the panel library at the ribbon tab
            RibbonPanel panel = new RibbonPanel();
            panel.Source = pSource;
            ribTab.Panels.Add(panel);

            // Create the button for the About Window
            RibbonButton about = new RibbonButton();
            about.Text = "About";
            about.CommandParameter = "iofficeShowAbout ";
            about.ShowText = true;
            about.CommandHandler = new AdskCommandHandler();
            about.Orientation = System.Windows.Controls.Orientation.Vertical;
            about.LargeImage = GetImageSource("about.png");
            about.ShowImage = true;
            about.Size = RibbonItemSize.Large;

            pSource.Items.Add(about);
        }
    }
}
