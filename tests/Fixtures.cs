/*
 * Ui shows a real MainWindow and reads or sets its private controls by field name through
 * reflection. A background thread answers every dialog the program opens, so blocking boxes never
 * stall a test, and it records each message box's caption and text. Dovecot writes a
 * configuration, starts the dovecot IMAP server on a random local port and seeds it with messages
 * through MailKit; xUnit creates it once for the imap collection. Parallel runs are turned off for
 * the whole assembly because tests share process-wide state such as PATH, the current directory
 * and Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MailKit;
using MimeKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EMLConverterWizard.Tests
{
    /// <summary>
    /// The window as a user has it: shown, with every message box answered by Answer
    /// (other dialogs by OK) and each box's caption and text kept in Boxes.
    /// </summary>
    public sealed class Ui : IDisposable
    {
        public readonly MainWindow Window = new MainWindow();
        /// <summary>
        /// Written by the answering thread under a lock on itself, and read by tests after Convert
        /// returns.
        /// </summary>
        public readonly List<string> Boxes = new List<string>();
        /// <summary>
        /// Reply given to message boxes only; every other dialog is closed with OK.
        /// </summary>
        public DialogResult Answer = DialogResult.OK;
        /// <summary>
        /// A fresh folder per Ui, so sources and outputs of different tests never mix; Dispose
        /// deletes it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "emlwizard-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured at construction so Dispose can put the process's current directory back,
        /// whatever a conversion left set.
        /// </summary>
        readonly string workingFolder = Directory.GetCurrentDirectory();
        readonly Thread answering;
        /// <summary>
        /// Volatile so the polling loop sees the flag that Dispose sets on another thread.
        /// </summary>
        volatile bool done;

        public Ui()
        {
            Directory.CreateDirectory(dir);
            // The window is shown before the poller starts, and Application.OpenForms then always
            // holds it, so the poller must skip it.
            Window.Show();
            answering = new Thread(Answering) { IsBackground = true };
            answering.Start();
        }

        /// <summary>
        /// Every 100 ms, walks a snapshot of the open forms; ToArray keeps the loop valid while
        /// dialogs open or close.
        /// </summary>
        void Answering()
        {
            HashSet<Form> answered = new HashSet<Form>();
            while (!done)
            {
                Thread.Sleep(100);
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Skips the main window, hidden forms and forms already answered; HashSet.Add
                    // returns false on a duplicate, so each dialog is answered once.
                    if (form is MainWindow || !form.Visible || !answered.Add(form)) continue;
                    // A form type with a private instance field msgbox_text is treated as a
                    // message box, and that field supplies the text recorded in Boxes.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null) lock (Boxes) Boxes.Add(form.Text + "|" + text.GetValue(form));
                    DialogResult answer = text == null ? DialogResult.OK : Answer;
                    // BeginInvoke sets DialogResult on the form's own UI thread. A non-None result
                    // closes a modal dialog and returns that value to whoever showed it.
                    form.BeginInvoke((Action)(() => form.DialogResult = answer));
                }
            }
        }

        public string Path_(params string[] parts)
        {
            // With no parts this returns dir itself, so, for example, Path_("out", "src") is
            // dir/out/src.
            return Path.Combine(new[] { dir }.Concat(parts).ToArray());
        }

        public T Get<T>(string name)
        {
            // Reads a private instance field of MainWindow. An unknown name makes GetField return
            // null, so the call fails with a NullReferenceException.
            return (T)typeof(MainWindow).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Window);
        }

        public void Click(string button)
        {
            // PerformClick does nothing for a button that cannot be selected, such as a disabled
            // one. DoEvents then runs the messages the click posted.
            Get<Button>(button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Picks folder in the local source's folder dialog.</summary>
        public void OpenLocal(string folder)
        {
            // Set before the click, so when the poller answers the dialog with OK the program
            // reads this path.
            Get<FolderBrowserDialog>("folderBrowserDialog").SelectedPath = folder;
            Click("btnSourceBrowse");
        }

        public void Connect(Dovecot imap, string password)
        {
            Get<TextBox>("txtServer").Text = "127.0.0.1";
            // The port comes from the fixture because it is chosen at random per test run.
            Get<TextBox>("txtPort").Text = imap.Port.ToString();
            Get<TextBox>("txtUser").Text = "tester";
            Get<TextBox>("txtPassword").Text = password;
            Click("btnConnect");
        }

        /// <summary>Converts the selected folder in the given format and waits for the end.</summary>
        public void Convert(string format, string output)
        {
            ComboBox formats = Get<ComboBox>("cmbFormat");
            // Indices 0 to 3 (Text, PDF, DOC, DOCX) write files into a directory, while PST, EML,
            // NSF and Exchange write to the target box. A name not in the list gives -1, which
            // also selects the directory box.
            formats.SelectedIndex = formats.Items.IndexOf(format);
            // Setting either text raises TextChanged, which calls CheckAndEnableDisable; that is
            // what lets Convert start enabled enough for PerformClick to act.
            Get<TextBox>(formats.SelectedIndex < 4 ? "TxtDestinationDirectory" : "cea70724068322cbc6be9108777d5b610").Text = output;
            Click("BtnConvert");
            // Null means no conversion thread was started, as when the run stops before
            // converting. Otherwise messages are pumped until it ends so its calls into the UI
            // thread can run.
            Thread worker = Get<Thread>("conversionThread");
            while (worker != null && worker.IsAlive)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // A last pause and pump let the closing notice and any posted messages be handled
            // before the test inspects results.
            Thread.Sleep(300);
            Application.DoEvents();
        }

        public string[] Files(params string[] parts)
        {
            // Names only, ordinally sorted. A missing folder throws DirectoryNotFoundException,
            // which is how tests detect a folder that was not created.
            return Directory.GetFiles(Path_(parts)).Select(Path.GetFileName).OrderBy(name => name).ToArray();
        }

        /// <summary>The text of a written file: pdftotext for PDF, LibreOffice for DOC and DOCX.</summary>
        public static string Read(string file)
        {
            string extension = Path.GetExtension(file);
            if (extension == ".txt" || extension == ".eml") return File.ReadAllText(file);
            // pdftotext with - prints the text to standard output. soffice --cat does the same for
            // DOC and DOCX, using a separate profile beside the file so it lands inside dir and is
            // deleted with it.
            ProcessStartInfo start = extension == ".pdf" ? new ProcessStartInfo("pdftotext", "\"" + file + "\" -")
                : new ProcessStartInfo("soffice", "-env:UserInstallation=file://" + file + ".profile --headless --cat \"" + file + "\"");
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                return process.StandardOutput.ReadToEnd();
            }
        }

        public static string Eml(string subject, string date, string body)
        {
            // Two senders and two recipients, CRLF header lines, then a blank line before the
            // body, as a MIME message needs.
            return "From: Alice <alice@example.com>, Dan <dan@example.com>\r\nTo: Bob <bob@example.com>, Carol <carol@example.com>\r\nSubject: " + subject + "\r\nDate: " + date + "\r\n\r\n" + body + "\r\n";
        }

        /// <summary>A local source: three messages in src, one in src/Sub and one in src/Sub/Deep.</summary>
        public string LocalSource()
        {
            // Creating the deepest folder creates src and src/Sub along the way.
            Directory.CreateDirectory(Path_("src", "Sub", "Deep"));
            for (int i = 1; i <= 3; i++)
            {
                // The "0" prefix gives two-digit days, for example i = 1 gives 01 Mar 2026
                // 10:00:00 +0000 in src/m1.eml.
                File.WriteAllText(Path_("src", "m" + i + ".eml"), Eml("Report " + i, "0" + i + " Mar 2026 10:00:00 +0000", "Body of report " + i));
            }
            File.WriteAllText(Path_("src", "Sub", "s.eml"), Eml("Sub note", "10 Mar 2026 10:00:00 +0000", "Body of the sub note"));
            File.WriteAllText(Path_("src", "Sub", "Deep", "d.eml"), Eml("Deep note", "11 Mar 2026 10:00:00 +0000", "Body of the deep note"));
            OpenLocal(Path_("src"));
            return Path_("src");
        }

        public void Dispose()
        {
            // The poller is stopped and joined first so it never touches forms being disposed. The
            // current directory is restored before the folder is deleted recursively.
            done = true;
            answering.Join();
            Window.Dispose();
            Directory.SetCurrentDirectory(workingFolder);
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// xUnit builds one Dovecot before the first test of the imap collection and disposes it after
    /// the last.
    /// </summary>
    [CollectionDefinition("imap")]
    public class ImapCollection : ICollectionFixture<Dovecot> { }

    /// <summary>
    /// Debian's dovecot on 127.0.0.1 with one passwd-file user (tester/secret) and a maildir in a
    /// temporary folder: INBOX with three messages, Work with one and Work/Deep with one.
    /// </summary>
    public sealed class Dovecot : IDisposable
    {
        /// <summary>
        /// Next(1000) returns 0 to 999, so the port lies between 14143 and 15142.
        /// </summary>
        public readonly int Port = 14143 + new Random().Next(1000);
        readonly string dir = Path.Combine(Path.GetTempPath(), "dovecot-" + Guid.NewGuid().ToString("N"));

        public Dovecot()
        {
            Directory.CreateDirectory(Path.Combine(dir, "mail"));
            File.WriteAllText(Path.Combine(dir, "passwd"), "tester:{PLAIN}secret\n");
            // Allows plain-text login without SSL, and port 0 turns the imaps listener off. With
            // separator /, Deep under Work is named Work/Deep, and mail goes to a maildir per user
            // (%u).
            File.WriteAllText(Path.Combine(dir, "dovecot.conf"), string.Join("\n",
                "protocols = imap", "listen = 127.0.0.1", "ssl = no", "disable_plaintext_auth = no",
                "base_dir = " + dir + "/run", "state_dir = " + dir + "/state", "log_path = " + dir + "/log",
                "default_internal_user = dovecot", "first_valid_uid = 1", "default_login_user = dovenull",
                "mail_location = maildir:" + dir + "/mail/%u",
                "namespace inbox {", "inbox = yes", "separator = /", "}",
                "passdb {", "driver = passwd-file", "args = scheme=PLAIN " + dir + "/passwd", "}",
                "userdb {", "driver = static", "args = uid=dovecot gid=dovecot home=" + dir + "/mail/%u", "}",
                "service imap-login {", "inet_listener imap {", "port = " + Port, "}", "inet_listener imaps {", "port = 0", "}", "}", ""));
            // Opens the whole folder to every user, since the config has dovecot run as its own
            // users, dovecot and dovenull.
            Run("chmod", "-R 777 " + dir);
            Run("dovecot", "-c " + dir + "/dovecot.conf");
            using (MailKit.Net.Imap.ImapClient imap = new MailKit.Net.Imap.ImapClient())
            {
                // Retries while the server starts: failures with i from 0 to 49 are caught 100 ms
                // apart. The 51st failure, at i = 50, escapes the filter and fails the fixture.
                for (int i = 0; !imap.IsConnected; i++)
                {
                    try { imap.Connect("127.0.0.1", Port, MailKit.Security.SecureSocketOptions.None); }
                    catch when (i < 50) { Thread.Sleep(100); }
                }
                imap.Authenticate("tester", "secret");
                Append(imap.Inbox, "Report 1", new DateTime(2026, 3, 1, 10, 0, 0));
                Append(imap.Inbox, "Invoice 2", new DateTime(2026, 3, 2, 10, 0, 0));
                Append(imap.Inbox, "Report 3", new DateTime(2026, 3, 3, 10, 0, 0));
                // Work is created under the personal namespace's root and Deep under Work, both
                // able to hold messages.
                IMailFolder work = imap.GetFolder(imap.PersonalNamespaces[0]).Create("Work", true);
                Append(work, "Work plan", new DateTime(2026, 3, 4, 10, 0, 0));
                Append(work.Create("Deep", true), "Deep plan", new DateTime(2026, 3, 5, 10, 0, 0));
            }
        }

        static void Append(IMailFolder folder, string subject, DateTime date)
        {
            // The invariant culture keeps the month name English, so, for example, 1 March 2026
            // 10:00 becomes 01 Mar 2026 10:00:00 +0000 with body Body of Report 1.
            string eml = Ui.Eml(subject, date.ToString("dd MMM yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " +0000", "Body of " + subject);
            // The internal date is built from a DateTime with unspecified kind, so it takes the
            // machine's local offset, while the Date header says +0000.
            folder.Append(MimeMessage.Load(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(eml))), MessageFlags.None, new DateTimeOffset(date));
        }

        static void Run(string file, string arguments)
        {
            // Runs the command without a shell and waits for it to exit.
            using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
            // Stops the server through the same config before removing its folder, mail included.
            Run("dovecot", "-c " + dir + "/dovecot.conf stop");
            Directory.Delete(dir, true);
        }
    }
}
