/*
 * Checks that closing the wizard asks for confirmation: No keeps the window open, Yes disposes it,
 * and each attempt shows one confirmation box.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EMLConverterWizard.Tests
{
    public class WindowTests
    {
        [Fact]
        public void ClosingAsksFirst()
        {
            using (Ui ui = new Ui())
            {
                ui.Answer = DialogResult.No;
                ui.Window.Close();
                // Pumps pending messages before visibility is checked.
                Application.DoEvents();
                Assert.True(ui.Window.Visible);
                ui.Answer = DialogResult.Yes;
                ui.Window.Close();
                Assert.True(ui.Window.IsDisposed);
                Assert.Equal(2, ui.Boxes.Count(box => box == "EML Converter Wizard|Conversion Still Under Process.Do You want to Exit!"));
            }
        }
    }
}
