using System;
using System.Windows.Forms;

namespace EMLConverterWizard
{
    partial class MainWindow
    {
        /// <summary>
        /// Shows a warning box with the given buttons (OK unless named) and no owning form.
        /// </summary>
        public class TopMostMessageBox
        {
            public static DialogResult Show(string strMessage, string strCaption, MessageBoxButtons buttons = MessageBoxButtons.OK)
            {
                return MessageBox.Show(strMessage, strCaption, buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
    }
}
