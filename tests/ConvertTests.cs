/*
 * End-to-end tests that drive MainWindow through the Ui helper. Each test picks a source, either a
 * local folder of .eml files or the shared Dovecot IMAP server, then sets controls, clicks Convert
 * and checks the written files by name and content. File names follow the default first pattern,
 * so a message with subject Report 1 dated 1 March 2026 becomes Report 1_1_3_2026. Most tests also
 * require that the run showed the program's own captioned message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EMLConverterWizard.Tests
{
    /// <summary>
    /// Joining the imap collection makes xUnit hand this constructor the one shared Dovecot
    /// instance, so no test starts its own server.
    /// </summary>
    [Collection("imap")]
    public class ConvertTests
    {
        readonly Dovecot imap;

        public ConvertTests(Dovecot imap)
        {
            this.imap = imap;
        }

        /// <summary>
        /// Boxes entries have the form caption|text. This check needs one box captioned with the
        /// program name and no box with an empty caption.
        /// </summary>
        static void EndedWithItsNotice(Ui ui)
        {
            Assert.Contains(ui.Boxes, box => box.StartsWith("EML Converter Wizard|"));
            Assert.DoesNotContain(ui.Boxes, box => box.StartsWith("|"));
        }

        /// <summary>
        /// Each case gives a format, the extension its files must have and the characters every
        /// file must start with.
        /// </summary>
        [Theory]
        [InlineData("Text", ".txt", "From")]
        [InlineData("PDF", ".pdf", "%PDF")]
        [InlineData("DOC", ".doc", "\u00d0\u00cf\u0011\u00e0")]
        [InlineData("DOCX", ".docx", "PK")]
        public void EachFormatWritesAFilePerMessage(string format, string extension, string magic)
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                ui.Convert(format, ui.Path_("out"));
                // Files land in out/src, a folder named after the source folder, with one file per
                // message, listed in ordinal order.
                Assert.Equal(new[] { "Report 1_1_3_2026", "Report 2_2_3_2026", "Report 3_3_3_2026" }.Select(name => name + extension), ui.Files("out", "src"));
                for (int i = 1; i <= 3; i++)
                {
                    string file = ui.Path_("out", "src", "Report " + i + "_" + i + "_3_2026" + extension);
                    // Code page 28591 (ISO-8859-1) maps each byte to one char, so a binary file's
                    // leading bytes can be compared as a string.
                    Assert.StartsWith(magic, File.ReadAllText(file, System.Text.Encoding.GetEncoding(28591)));
                    // Read extracts the text of PDF, DOC and DOCX output, so the subject and body
                    // are checked in every format.
                    string text = Ui.Read(file);
                    Assert.Contains("Subject: Report " + i, text);
                    Assert.Contains("Body of report " + i, text);
                }
                EndedWithItsNotice(ui);
            }
        }

        [Fact]
        public void FiltersKeepOnlyTheMatchingImapMessages()
        {
            using (Ui ui = new Ui())
            {
                ui.Connect(imap, "secret");
                TreeView tree = ui.Get<TreeView>("TtvSelectEmailFolder");
                // The tree's first root holds the mailbox folders, and each node's text carries
                // its message count, three for INBOX.
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(node => node.Text == "INBOX (3)");
                CheckBox subject = ui.Get<CheckBox>("c0d2bcb315fa54aa8fd5d7ae549dc1030");
                CheckBox date = ui.Get<CheckBox>("c777201fa026dafd84a52360495465cd9");

                subject.Checked = true;
                // Lower-case report still keeps Report 1 and Report 3 and drops Invoice 2, so the
                // subject match is expected to ignore case.
                ui.Get<TextBox>("c4ef8cd8daaae953588e7ada2f1eff6d6").Text = "report";
                ui.Convert("Text", ui.Path_("subject"));
                Assert.Equal(new[] { "Report 1_1_3_2026.txt", "Report 3_3_3_2026.txt" }, ui.Files("subject", "INBOX"));

                subject.Checked = false;
                date.Checked = true;
                // A range from 2 March 23:00 to 3 March 00:00 still keeps Invoice 2 (2 March
                // 10:00) and Report 3 (3 March 10:00). So both bounds are expected to compare
                // whole days and include them.
                ui.Get<DateTimePicker>("cc8a47840e43a6fc6958c8aeb16c51c49").Value = new DateTime(2026, 3, 2, 23, 0, 0);
                ui.Get<DateTimePicker>("c8082b24b1e17951e79747c25f0067313").Value = new DateTime(2026, 3, 3);
                ui.Convert("Text", ui.Path_("date"));
                Assert.Equal(new[] { "Invoice 2_2_3_2026.txt", "Report 3_3_3_2026.txt" }, ui.Files("date", "INBOX"));

                date.Checked = false;
                subject.Checked = true;
                ui.Get<TextBox>("c4ef8cd8daaae953588e7ada2f1eff6d6").Text = "";
                ui.Convert("Text", ui.Path_("blank"));
                // An empty text with its box checked keeps nothing. The INBOX folder must still be
                // created, or Files would throw.
                Assert.Empty(ui.Files("blank", "INBOX"));

                // Every sender and every recipient is matched, not only the last of each.
                subject.Checked = false;
                // Eml lists Alice first of two senders and Bob first of two recipients, so all
                // three messages pass only if every address is tested.
                ui.Get<CheckBox>("cb3028b440309ef7fec23e25307a45300").Checked = ui.Get<CheckBox>("c949770c95245867ee00086e5ac091843").Checked = true;
                ui.Get<TextBox>("c928d8f9e763c467f0416a88d23151cae").Text = "alice";
                ui.Get<TextBox>("c7fdf62f74dd36b52bd52abac91459e89").Text = "bob";
                ui.Convert("Text", ui.Path_("people"));
                Assert.Equal(3, ui.Files("people", "INBOX").Length);
                EndedWithItsNotice(ui);
            }
        }

        [Fact]
        public void PatternNineNamesTheFilesByTheirIndex()
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                // Index 9 is the last pattern, Index, which names files by their position.
                ui.Get<ComboBox>("cmbFileName").SelectedIndex = 9;
                ui.Convert("Text", ui.Path_("out"));
                Assert.Equal(new[] { "1.txt", "2.txt", "3.txt" }, ui.Files("out", "src"));
                // Three different contents show that each message got its own file, not one
                // message written three times.
                Assert.Equal(3, ui.Files("out", "src").Select(name => File.ReadAllText(ui.Path_("out", "src", name))).Distinct().Count());
            }
        }

        [Fact]
        public void SubFoldersAreWrittenOnlyWhenAsked()
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                ui.Convert("Text", ui.Path_("without"));
                // With the box unchecked, only the top-level messages are written, so out/src has
                // no subfolders.
                Assert.Empty(Directory.GetDirectories(ui.Path_("without", "src")));

                ui.Get<CheckBox>("chkSubFolders").Checked = true;
                ui.Convert("Text", ui.Path_("with"));
                // The three top-level files stay in out/with/src, while Sub and Sub/Deep are
                // mirrored beneath it with their own messages.
                Assert.Equal(3, ui.Files("with", "src").Length);
                Assert.Equal(new[] { "Sub note_10_3_2026.txt" }, ui.Files("with", "src", "Sub"));
                Assert.Equal(new[] { "Deep note_11_3_2026.txt" }, ui.Files("with", "src", "Sub", "Deep"));
            }
        }

        [Fact]
        public void PdfWithoutAnOfficeSuiteSaysSo()
        {
            string path = Environment.GetEnvironmentVariable("PATH");
            // UseOffice looks for soffice in each PATH folder, so this value makes the office
            // suite look missing.
            Environment.SetEnvironmentVariable("PATH", "/nonexistent");
            try
            {
                using (Ui ui = new Ui())
                {
                    ui.LocalSource();
                    ui.Convert("PDF", ui.Path_("out"));
                    // The run is expected to stop with this message before it creates the output
                    // folder.
                    Assert.Contains(ui.Boxes, box => box.Contains("Please make sure MS Office/WordViewer/LibreOffice is installed"));
                    Assert.False(Directory.Exists(ui.Path_("out")));
                }
            }
            finally
            {
                // PATH belongs to the whole process, so it is restored even when an assertion
                // fails, before the next test runs.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
