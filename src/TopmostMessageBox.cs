using System;
using System.Windows.Forms;

namespace EMLConverterWizard
{
    partial class MainWindow
    {
        /// <summary>
        /// Shows a warning box with an OK button owned by a NativeWindow wrapping a zero handle, so
        /// the box has no owning form.
        /// </summary>
        public class TopMostMessageBox
        {
            public static DialogResult Show(string strMessage, string strCaption)
            {
                NativeWindow natWind = new NativeWindow();
                natWind.AssignHandle(new IntPtr(0));
                DialogResult dResult = MessageBox.Show(natWind, strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return dResult;
            }
        }
    }
}
