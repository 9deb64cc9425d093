/*
 * Runs a full conversion for each output format and reads what was written back from disk. Each
 * test starts from LocalSource and calls Convert with a format name and a target. It then checks
 * the output's text, the status label and the message boxes Ui recorded. HoldsEveryMessage and
 * EndedWithNotice hold the checks that several formats share.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace EMLConverterWizard.Tests
{
    public class TargetTests
    {
        /// <summary>
        /// Requires exactly one box. Its wording depends on cmbFormat: for PST with target
        /// backup.pst the text ends "Please verify the Destination Folder, " plus that path, while
        /// Exchange says "path, " instead.
        /// </summary>
        static void EndedWithNotice(Ui ui, string target)
        {
            Assert.Equal(new[] { "EML Converter Wizard|Converting procedure has been finished.  Please verify the " + (ui.Get<ComboBox>("cmbFormat").Text == "Exchange" ? "path, " : "Destination Folder, ") + target }, ui.Boxes);
        }

        static void HoldsEveryMessage(string text)
        {
            // The source holds reports 1 to 3, and each subject and body must appear somewhere in
            // the text.
            for (int i = 1; i <= 3; i++)
            {
                Assert.Contains("Subject: Report " + i, text);
                Assert.Contains("Body of report " + i, text);
            }
        }

        [Fact]
        public void PstHoldsAFolderPerTreeFolderAndEveryMessage()
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                // With subfolders on, Sub and Deep are converted too, which is why five messages
                // are expected rather than three.
                ui.Get<CheckBox>("chkSubFolders").Checked = true;
                ui.Convert("PST", ui.Path_("backup.pst"));
                string pst = File.ReadAllText(ui.Path_("backup.pst"));
                // With Multiline, $ matches only before the newline, so on CRLF text the captured
                // name keeps a trailing carriage return that TrimEnd removes.
                Assert.Equal(new[] { "/src", "/src/Sub", "/src/Sub/Deep" }, Regex.Matches(pst, "^Folder: (.*)$", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value.TrimEnd('\r')));
                Assert.Equal(5, Regex.Matches(pst, "^Message in ", RegexOptions.Multiline).Count);
                HoldsEveryMessage(pst);
                EndedWithNotice(ui, ui.Path_("backup.pst"));
                // Browsing is enabled again once the run ends.
                Assert.True(ui.Get<Button>("btnSourceBrowse").Enabled);
            }
        }

        [Fact]
        public void EmlFilesStayInTempEmlFolder()
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                ui.Convert("EML", ui.Path_("eml"));
                string[] files = ui.Files("eml", "TempEmlFolder", "src");
                Assert.Equal(3, files.Length);
                HoldsEveryMessage(string.Concat(files.Select(name => File.ReadAllText(ui.Path_("eml", "TempEmlFolder", "src", name)))));
                // The label is left at the archive step.
                Assert.Equal("Creating the archive...", ui.Get<Label>("lblStatus").Text);
                // The archive's unlock is refused, so the run is not called finished.
                Assert.Equal(new[] { "EML Converter Wizard|Please verify the Destination Folder, " + ui.Path_("eml") }, ui.Boxes);
            }
        }

        [Fact]
        public void AnItemThatCannotBeWrittenAddsTheSecondNotice()
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                // Adds a fourth source file whose first Eml argument is 300 characters long. The
                // run still writes only three files and shows a second box after the usual one.
                File.WriteAllText(ui.Path_("src", "long.eml"), Ui.Eml(new string('x', 300), "04 Mar 2026 10:00:00 +0000", "A name too long to write"));
                ui.Convert("EML", ui.Path_("eml"));
                Assert.Equal(3, ui.Files("eml", "TempEmlFolder", "src").Length);
                Assert.Equal(2, ui.Boxes.Count);
                Assert.Contains("temporary HTML files", ui.Boxes[1]);
            }
        }

        [Fact]
        public void NotesDatabaseHoldsADocumentPerMessage()
        {
            using (Ui ui = new Ui())
            {
                ui.LocalSource();
                ui.Convert("Lotus Notes (NSF)", ui.Path_("mail.nsf"));
                string nsf = File.ReadAllText(ui.Path_("mail.nsf"));
                Assert.StartsWith("Notes database from template mail/template90.ntf", nsf);
                Assert.Contains("Access: Default ACLLEVEL_READER", nsf);
                Assert.Equal(3, Regex.Matches(nsf, "^Document", RegexOptions.Multiline).Count);
                Assert.Contains("From: \"Alice\" <alice@example.com>", nsf);
                Assert.Contains("SendTo: \"Bob\" <bob@example.com>", nsf);
                HoldsEveryMessage(nsf);
                Assert.Equal("The NSF database has been written.", ui.Get<Label>("lblStatus").Text);
                EndedWithNotice(ui, ui.Path_("mail.nsf"));
            }
        }

        [Fact]
        public void ExchangeFolderGetsEveryMessage()
        {
            using (Ui ui = new Ui())
            {
                // The program's settings name the mailbox folder "ExchangeMailbox", relative to the working folder.
                Directory.SetCurrentDirectory(ui.Path_());
                ui.LocalSource();
                // Exchange takes a folder name rather than a path, and the messages land under
                // ExchangeMailbox/Imported/src in the working folder.
                ui.Convert("Exchange", "Imported");
                string[] files = ui.Files("ExchangeMailbox", "Imported", "src");
                Assert.Equal(3, files.Length);
                HoldsEveryMessage(string.Concat(files.Select(name => File.ReadAllText(ui.Path_("ExchangeMailbox", "Imported", "src", name)))));
                EndedWithNotice(ui, "Imported");
            }
        }
    }
}
