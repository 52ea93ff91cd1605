/*
 * Runs ribbon clicks for items that carry a command string. A button or menu item has its
 * CommandParameter queued on the active drawing's command line, and a text box shows its text in a
 * message box.
 */
using System;
using System.Windows.Input;
using Autodesk.Windows;

namespace DWG2XMLRibbon
{
    public class AdskCommandHandler : ICommand
    {
        /// <summary>
        /// Always true, so items using this handler are never disabled, and CanExecuteChanged is
        /// never raised.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter)
        {

            // The parameter is tested in order as button, then text box, then menu item; any other
            // kind of parameter is ignored.
            RibbonButton _button = parameter as RibbonButton;
            if (_button != null)
            {
                // Queued to the active document's command line; the flags activate the document,
                // skip wrap-up for inactive documents and echo the command. Nothing is sent when no
                // document is active.
                Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument?.SendStringToExecute(
                    (string)_button.CommandParameter, true, false, true);
            }
            else
            {
                RibbonTextBox _textbox = parameter as RibbonTextBox;
                if (_textbox != null)
                {
                    System.Windows.Forms.MessageBox.Show(_textbox.TextValue);
                }
                else
                {
                    RibbonMenuItem _menuItem = parameter as RibbonMenuItem;
                    if (_menuItem != null)
                    {
                        // Uses the same flags as the button branch, so a menu entry behaves like a
                        // button click.
                        Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument?.SendStringToExecute(
                            (string)_menuItem.CommandParameter, true, false, true);
                    }
                }
            }

        }
    }
}
