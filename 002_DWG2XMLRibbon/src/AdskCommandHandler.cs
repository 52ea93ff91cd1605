/*
 * Turns ribbon control clicks into actions. Buttons and menu items send their CommandParameter
 * string to the active drawing's command line, and text boxes show their text in a message box.
 * Any other parameter is ignored.
 */
using Autodesk.AutoCAD.ApplicationServices;
using System;
using System.Windows.Input;

namespace DWG2XMLRibbon
{
    public class AdskCommandHandler : System.Windows.Input.ICommand
    {
        #region ICommand Members
        /// <summary>
        /// Every control using this handler is always enabled, since the result never changes and
        /// CanExecuteChanged is never raised.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;

        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            Autodesk.Windows.RibbonButton rb = parameter as Autodesk.Windows.RibbonButton;
            if (rb != null)
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.SendStringToExecute((string)rb.CommandParameter, true, false, true);
            else if (parameter is Autodesk.Windows.RibbonTextBox)
            {
                Autodesk.Windows.RibbonTextBox rtb = parameter as Autodesk.Windows.RibbonTextBox;
                System.Windows.Forms.MessageBox.Show(rtb.TextValue);
            }
            else if (parameter is Autodesk.Windows.RibbonMenuItem)
            {
                var mi = parameter as Autodesk.Windows.RibbonMenuItem;
                // Menu items take the same route as buttons.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.SendStringToExecute((string)mi.CommandParameter, true, false, true);
            }
        }
        #endregion
    }
}
