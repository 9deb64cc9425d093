/*
 * Lets the user choose a source, either a local folder of .eml files or an IMAP account, and shows
 * it as a tree. On Convert, BtnConvert_Click opens a log and starts a worker thread running the
 * flow picked in cmbFormat. The ExportTo* flows call ReadFolderStructure with a mode number. It
 * walks the selected node, loads each message from disk or from the server, and writes it out as
 * text, HTML converted by the office suite, a PST folder entry, an .eml file, a Domino document or
 * an Exchange message, logging each result. The flows then report and open the output folder.
 * Shared fields link the steps: imapClient versus strSourceDirectory decides where messages come
 * from, lastAddedNode carries each new tree node back to the recursive builders, and
 * messagesConverted and flagToProcessSubFolder shape the final notices.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Domino;
using System.IO;
using SautinSoft;
using winForms = System.Windows.Forms;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
        private void ExportToPDF()
        {
            try
            {
                // Runs the whole walk from the selected node with mode 2, starting at the
                // destination folder with no Exchange folder or local path; the top-level call
                // fills those in itself.
                this.ReadFolderStructure(2, null, null, this.TxtDestinationDirectory.Text, "", "");
                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                // Only the notice uses the trimmed text; the folder opened below uses the text as
                // typed.
                notice += "has been successfully saved to " + TxtDestinationDirectory.Text.Trim();
                // Read before EnableButton and the message boxes, so the folder opened afterwards
                // is the one this run wrote to.
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                // The second notice appears only when messagesConverted is set, so a run can end
                // with one box or two.
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                // Explorer opens only if the folder exists, so a run that created no output folder
                // ends without it.
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                // Any exception the walk does not catch per message, such as a missing source
                // folder or a failed IMAP listing, ends the walk and is reported here by its
                // message only.
                winForms.MessageBox.Show(exception.Message);
            }
        }

        private void ExportToText()
        {
            try
            {
                // Mode 1 makes the walk write one .txt file per message, holding the From, To,
                // Date and Subject headers followed by the body.
                this.ReadFolderStructure(1, null, null, this.TxtDestinationDirectory.Text, "","");
                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice = notice + "has been successfully saved to " + this.TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }

        private void ExportToPDFH()
        {
            try
            {
                // Same flow as ExportToPDF, but passes mode 5.
                this.ReadFolderStructure(5, null, null, this.TxtDestinationDirectory.Text, "", "");
                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice += "has been successfully saved to " + TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }

        private void ExportToPDFS()
        {
            try
            {
                // Same flow as ExportToPDF, but passes mode 6.
                this.ReadFolderStructure(6, null, null, this.TxtDestinationDirectory.Text, "", "");
                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice += "has been successfully saved to " + TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                    Process.Start("explorer", outputFolder);
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }


        private void ExportToPDF_Word()
        {
            try
            {
                // Replaces the office field with a fresh instance for this run. Any failure here
                // is ignored, and the field then keeps its previous instance.
                try { office = new UseOffice(); office.Serial = "YOUR-USEOFFICE-SERIAL"; } catch { }

                try
                {
                    // A result of 4 from InitWord is taken to mean that no usable word processor
                    // is present, and the run stops after the notice. Exceptions from InitWord are
                    // swallowed, so the walk still runs.
                    int init = office.InitWord();
                    if (init == 4)
                    {
                        TopMostMessageBox.Show("Please make sure MS Office/WordViewer/LibreOffice is installed on your system,before generating pdf file !!!", this.messageCaption);
                        return;
                    }
                }
                catch
                {
                }
                try
                {
                    // Mode 7 turns each message into an HTML file and asks office to convert it to
                    // PDF. That relies on the word processor started just above.
                    ReadFolderStructure(7, null, null, this.TxtDestinationDirectory.Text, "", "");
                }
                finally
                {
                    try
                    {
                        // The finally block closes the word processor even when the walk throws.
                        // The exception then still reaches the outer catch and is shown.
                        office.CloseWord();
                    }
                    catch { }
                }

                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice += "has been successfully saved to " + TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }

        private void ExportToPDF_ToText()
        {
            try
            {
                // Same setup as ExportToPDF_Word; this flow differs only in passing mode 8 to the
                // walk.
                try { office = new UseOffice(); office.Serial = "YOUR-USEOFFICE-SERIAL"; } catch { }

                try
                {
                    int init = office.InitWord();
                    if (init == 4)
                    {
                        TopMostMessageBox.Show("Please make sure MS Office/WordViewer/LibreOffice is installed on your system,before generating pdf file !!!", this.messageCaption);
                        return;
                    }
                }
                catch
                {
                }
                try
                {
                    ReadFolderStructure(8, null, null, this.TxtDestinationDirectory.Text, "", "");
                }
                finally
                {
                    try
                    {
                        office.CloseWord();
                    }
                    catch { }
                }

                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice += "has been successfully saved to " + TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }

        private void ExportToPST()
        {
            try
            {
                // Mode 12 is passed. Only this flow's notice names the PST format.
                this.ReadFolderStructure(12, null, null, this.TxtDestinationDirectory.Text,"","");
                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice = notice + "has been successfully saved in PST format to " + this.TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }

        private void ExportToDOCX()
        {
            try
            {
                // Mode 4 makes the walk write .docx files through office.ConvertFile from an HTML
                // copy of each message.
                this.ReadFolderStructure(4, null, null, this.TxtDestinationDirectory.Text, "","");
                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice = notice + "has been successfully saved to " + this.TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }

        private void ExportToDOC()
        {
            try
            {
                // Mode 3 is the .doc counterpart of mode 4.
                this.ReadFolderStructure(3, null, null, this.TxtDestinationDirectory.Text, "","");
                string notice;
                if (!this.flagToProcessSubFolder)
                {
                    notice = "Email files from the folder ";
                }
                else
                {
                    notice = "Email files from the folder and sub folders ";
                }
                notice = notice + "has been successfully saved to " + this.TxtDestinationDirectory.Text.Trim();
                string outputFolder = this.TxtDestinationDirectory.Text;
                this.EnableButton();
                TopMostMessageBox.Show(notice, this.messageCaption);
                if (this.messagesConverted)
                {
                    TopMostMessageBox.Show("Convertion successfully completed.", this.messageCaption);
                }
                if (System.IO.Directory.Exists(outputFolder))
                {
                    Process.Start("explorer", outputFolder);
                }
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Returns the part before the last backslash, i.e. the parent path; "C:\a\b.eml" gives
        /// "C:\a". Input without a backslash is returned unchanged, and null input throws.
        /// </summary>
        private string GetParentPath(string inputString)
        {
            string parentPath;
            // Only backslashes count as separators, which is why the browse handlers turn forward
            // slashes into backslashes.
            int length = inputString.LastIndexOf(@"\");
            if (length != -1)
            {
                parentPath = inputString.Substring(0, length);
                return parentPath;
            }
            parentPath = inputString;
            return parentPath;
        }

        /// <summary>
        /// While the worker thread is alive, closing is always cancelled after a notice. Otherwise
        /// the user is asked to confirm, and on Yes every process whose name contains "wordpad" and
        /// that started after this program is killed.
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                string notice;
                MessageBoxButtons buttons;
                DialogResult result;
                Process[] processes;
                int i;
                Process process;
                string processName;
                try
                {
                    // IsAlive is checked first, so a thread that has finished lets the close go on
                    // to the confirmation prompt below.
                    if ((this.conversionThread != null) && this.conversionThread.IsAlive)
                    {
                        if (this.conversionThread != null)
                        {
                            // The worker is paused while the notice is up and resumed once it is
                            // dismissed. The close is then cancelled either way.
                            this.conversionThread.Suspend();
                        }
                        notice = "Please Wait For Completion Of Process";
                        buttons = MessageBoxButtons.OK;
                        DialogResult result2 = winForms.MessageBox.Show(notice, this.messageCaption, buttons, MessageBoxIcon.Exclamation);
                        if (this.conversionThread != null)
                        {
                            this.conversionThread.Resume();
                        }
                        e.Cancel = true;
                        return;
                    }
                }
                catch { }


                // This prompt is shown on every close that gets past the check above, including
                // when no conversion has run.
                notice = "Conversion Still Under Process.Do You want to Exit!";
                buttons = MessageBoxButtons.YesNo;
                result = winForms.MessageBox.Show(notice, this.messageCaption, buttons, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // Matching is by lowercase substring; only processes with "wordpad" in their
                    // name that started after this program are killed, not ones already open.
                    processes = Process.GetProcesses();
                    for (i = 0; i < processes.Length; i++)
                    {
                        process = processes[i];
                        processName = process.ProcessName.ToLower();
                        // The StartTime comparison spares any WordPad window that was already open
                        // before this program started.
                        if (processName.Contains("wordpad") && process.StartTime >= Process.GetCurrentProcess().StartTime)
                        {
                            process.Kill();
                        }
                    }
                }
                else
                {
                    // Answering No cancels the close, so the window stays open.
                    e.Cancel = true;
                }
            }
            catch { }
            
            
        }

        private void TxtDestinationDirectory_TextChanged(object sender, EventArgs e)
        {
            // Typing in the destination box can enable or disable Convert at once.
            this.CheckAndEnableDisable();
        }

        private void lblStatus_Click(object sender, EventArgs e)
        {
        }

        private void TtvSelectEmailFolder_Click(object sender, EventArgs e)
        {
            // Clicking the tree refreshes Convert, which needs a selected node.
            this.CheckAndEnableDisable();
        }

        private void ChkExistingFolder_CheckedChanged(object sender, EventArgs e)
        {
            // The box is only visible for a local source, so changes made while it is hidden are
            // ignored.
            if (this.ChkExistingFolder.Visible)
            {
                if (this.ChkExistingFolder.Checked)
                {
                    // Uses the parent of the source folder as the output, the same as
                    // GetParentPath; "C:\mail\inbox" gives "C:\mail".
                    int length = this.strSourceDirectory.ToString().LastIndexOf(@"\");
                    if (length != -1)
                    {
                        this.TxtDestinationDirectory.Text = this.strSourceDirectory.Substring(0, length);
                    }
                    else
                    {
                        this.TxtDestinationDirectory.Text = this.strSourceDirectory;
                    }
                    this.outputFileName = "";
                    // Browse is disabled while the output is tied to the source folder's parent.
                    this.BtnBrowse.Enabled = false;
                }
                else
                {
                    DateTime now = DateTime.Now;
                    // The time stamp uses dots instead of colons because Windows does not allow
                    // colons in folder names.
                    string stamp = now.ToString("dd-MM-yy HH.mm.ss");
                    string proposedFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                    // Proposes a new folder on the desktop, named with the stamp above so that
                    // each uncheck gives a different name.
                    proposedFolder = proposedFolder + @"\EMailBackupTool_Output_" + stamp;
                    this.TxtDestinationDirectory.Text = proposedFolder;
                    this.outputFileName = "";
                    this.BtnBrowse.Enabled = true;
                }
            }
        }

        private void lnkHelp_LinkClicked(object sender, EventArgs e)
        {
            try
            {
                // The manual is looked up relative to the current working directory, not the
                // program's folder.
                if (File.Exists("User_Manual.pdf"))
                {
                    // WaitForExit blocks this handler until the viewer closes; only then are the
                    // button states refreshed.
                    Process process = Process.Start("User_Manual.pdf", this.helpArguments);
                    process.WaitForExit();
                    this.CheckAndEnableDisable();
                    this.CheckTheAppVisibilityStatus();
                }
            }
            catch { }
        }

        private void lnkOnlineHelp_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Opens the same manual without an existence check or waiting. A failure is
                // swallowed, so nothing is shown.
                Process.Start(new ProcessStartInfo("User_Manual.pdf"));
            }
            catch { }
        }

        /// <summary>
        /// The first call creates the root node from strSource and selects it. Later calls add
        /// under parentNode, which must then be non-null. lastAddedNode always holds the node just added.
        /// </summary>
        public void AddFolderNode(TreeNode parentNode, string strSource, int imageIndex, int selectedImageIndex)
        {
            this.lblStatus.Text = strSource + " is Selected";
            if (this.TtvSelectEmailFolder.Nodes.Count == 0)
            {
                // The full source path or account label serves as both key and text of the root
                // node.
                this.lastAddedNode = this.TtvSelectEmailFolder.Nodes.Add(strSource, strSource, imageIndex, selectedImageIndex);
                this.TtvSelectEmailFolder.SelectedNode = this.TtvSelectEmailFolder.Nodes[0];
                this.TtvSelectEmailFolder.Focus();
            }
            else
            {
                this.lastAddedNode = parentNode.Nodes.Add(strSource, strSource, imageIndex, selectedImageIndex);
            }
            // The tree is fully expanded again after every single addition.
            this.TtvSelectEmailFolder.ExpandAll();
        }

        /// <summary>
        /// Recursively adds each IMAP folder under folderName to node, labelled "Name (count)".
        /// Child folders are added to the same node, so the tree stays flat. Setting localFolderBrowsed
        /// stops the walk at the next folder visited, and errors on a single folder skip only that
        /// folder.
        /// </summary>
        private void fillChildNodes(string folderName, TreeNode node)
        {
            try
            {
                // Lists the folders under folderName; the empty string used by btnConnect_Click
                // lists from the top of the account.
                ImapFolderInfoCollection fic = this.imapClient.ListFolders(folderName, true);
                foreach (ImapFolderInfo fi in fic)
                {
                    try
                    {
                        if (localFolderBrowsed)
                        {
                            return;
                        }
                        int i = 0;
                        // A second call per folder gets its message count for the label; "INBOX"
                        // with 12 messages is shown as "INBOX (12)".
                        ImapFolderInfo folderinfo = this.imapClient.GetFolderInfo(fi.Name);
                        string label = folderinfo.Name + " (" + folderinfo.TotalMessageCount + ")";
                        this.AddTreeNode(label, node, ref i, label);
                        // Recursing with fi.Name while still passing node is what keeps every
                        // folder at one level under the account root.
                        this.fillChildNodes(fi.Name, node);
                    }
                    catch { }
                }
            }
            catch { }
        }
            /// <summary>
            /// Read to choose the wording of the notices and whether ReadFolderStructure descends
            /// into child nodes.
            /// </summary>
            private bool flagToProcessSubFolder;
        /// <summary>
        /// Cleared at each Convert and set after any message is written, so one success is enough
        /// for the second notice.
        /// </summary>
        private bool messagesConverted;
        /// <summary>
        /// True after a local folder is picked and false after an IMAP connect; fillChildNodes
        /// checks it to stop listing.
        /// </summary>
        private bool localFolderBrowsed;
        private string messageCaption = "EML Converter Wizard";
        /// <summary>
        /// An empty string means no local source, and CheckTheAppVisibilityStatus then hides
        /// ChkExistingFolder.
        /// </summary>
        private string strSourceDirectory = "";
        private string outputFileName = "";
        /// <summary>
        /// Passed as the command-line arguments when the manual is opened.
        /// </summary>
        private string helpArguments = "";
        /// <summary>
        /// The worker running the current flow; MainWindow_FormClosing checks it before allowing a
        /// close.
        /// </summary>
        private Thread conversionThread;
        /// <summary>
        /// Lets AddFolderNode and AddTreeNode hand the new node back to recursive callers, which
        /// must read it before adding the next node.
        /// </summary>
        private TreeNode lastAddedNode;
        /// <summary>
        /// The office-suite converter used for the DOC, DOCX and PDF modes; the PDF flows replace
        /// it with a fresh instance.
        /// </summary>
        private UseOffice office = new UseOffice();
        /// <summary>
        /// When non-null, messages come from this IMAP session instead of local .eml files, and
        /// tree labels carry message counts.
        /// </summary>
        private ImapClient imapClient;
        /// <summary>
        /// Opened by each Convert and written once per message by ReadFolderStructure.
        /// </summary>
        private StreamWriter logFile;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks a local folder of .eml files as the source and shows it with its sub folders.
        /// Paths keep the code's backslashes.
        /// </summary>
        private void btnSourceBrowse_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Set before DropSource, so any IMAP folder listing checks this flag and stops.
            this.localFolderBrowsed = true;
            // Clears any previous source first, so the tree is empty and AddFolderNode creates a
            // new root.
            this.DropSource();
            // Backslashes are needed because FolderName, GetParentPath and
            // ChkExistingFolder_CheckedChanged split paths on them.
            this.strSourceDirectory = this.folderBrowserDialog.SelectedPath.Replace('/', '\\');
            this.AddFolderNode(null, this.strSourceDirectory, 0, 0);
            // The root's text is the full path and each child's text is its last part, so
            // TreeNode.FullPath rebuilds a real folder path for ReadFolderStructure.
            this.AddSubFolders(this.lastAddedNode, this.strSourceDirectory);
            this.lblStatus.Text = this.strSourceDirectory + " is Selected";
            this.CheckTheAppVisibilityStatus();
            this.CheckAndEnableDisable();
        }

        private void AddSubFolders(TreeNode node, string folder)
        {
            // Walks depth-first, so the tree mirrors the folder hierarchy on disk.
            foreach (string subFolder in Directory.GetDirectories(folder))
            {
                this.AddFolderNode(node, Path.GetFileName(subFolder), 0, 0);
                // lastAddedNode is read right after adding, before the recursion overwrites it.
                this.AddSubFolders(this.lastAddedNode, subFolder);
            }
        }

        /// <summary>
        /// Logs in to the IMAP account and shows its folders; a refused login or an unreachable
        /// server is reported and leaves the tree empty.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            this.localFolderBrowsed = false;
            // Clears any earlier source and disposes any earlier session before connecting.
            this.DropSource();
            try
            {
                // int.Parse sits inside the try, so a bad port number is reported in the same way
                // as a refused login.
                this.imapClient = new ImapClient(this.txtServer.Text.Trim(), int.Parse(this.txtPort.Text), this.txtUser.Text.Trim(), this.txtPassword.Text);
            }
            catch (Exception exception)
            {
                winForms.MessageBox.Show(exception.Message, this.messageCaption);
                return;
            }
            // The root is labelled user@server. Having no parent, it gets an empty folder name in
            // FolderName, so no messages are read at the root itself.
            this.AddFolderNode(null, this.txtUser.Text.Trim() + "@" + this.txtServer.Text.Trim(), 0, 0);
            this.fillChildNodes("", this.lastAddedNode);
            this.CheckTheAppVisibilityStatus();
            this.CheckAndEnableDisable();
        }

        private void DropSource()
        {
            if (this.imapClient != null)
            {
                // Disposes the session before dropping the reference, so a new connection does not
                // leave the old one open.
                this.imapClient.Dispose();
            }
            this.imapClient = null;
            this.strSourceDirectory = "";
            // Clearing the tree before the checks leaves no selected node, so Convert is disabled.
            this.TtvSelectEmailFolder.Nodes.Clear();
            this.CheckTheAppVisibilityStatus();
            this.CheckAndEnableDisable();
        }

        private void AddTreeNode(string text, TreeNode parent, ref int image, string key)
        {
            // Passes the key before the text, unlike AddFolderNode, and uses the single image
            // index for both selected and unselected states.
            this.lastAddedNode = parent.Nodes.Add(key, text, image, image);
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.TxtDestinationDirectory.Text = this.folderBrowserDialog.SelectedPath.Replace('/', '\\');
            }
        }

        private void btnTarget_Click(object sender, EventArgs e)
        {
            if (this.c21ba6160fa573084624c7437999da1ea.ShowDialog() == DialogResult.OK)
            {
                // Stores the chosen file name with backslashes in the target box, which
                // CheckAndEnableDisable checks for formats 4 and above.
                this.cea70724068322cbc6be9108777d5b610.Text = this.c21ba6160fa573084624c7437999da1ea.FileName.Replace('/', '\\');
            }
        }

        /// <summary>
        /// ChkExistingFolder is offered only for a local source; Browse follows it.
        /// </summary>
        private bool CheckTheAppVisibilityStatus()
        {
            this.ChkExistingFolder.Visible = this.imapClient == null && this.strSourceDirectory.Length > 0;
            // Browse is off only when the box is both shown and checked; with an IMAP source the
            // box is hidden, so Browse stays on.
            this.BtnBrowse.Enabled = !(this.ChkExistingFolder.Visible && this.ChkExistingFolder.Checked);
            return this.ChkExistingFolder.Visible;
        }

        /// <summary>
        /// Convert is enabled when a source folder is selected and the chosen format's output is
        /// set: the output folder for Text, PDF, DOC and DOCX, the target for the others.
        /// </summary>
        private bool CheckAndEnableDisable()
        {
            // Indices 0 to 3 are the Text, PDF, DOC and DOCX flows in BtnConvert_Click's array;
            // all other indices need the target box instead.
            TextBox output = this.cmbFormat.SelectedIndex < 4 ? this.TxtDestinationDirectory : this.cea70724068322cbc6be9108777d5b610;
            this.BtnConvert.Enabled = this.TtvSelectEmailFolder.SelectedNode != null && output.Text.Trim().Length > 0;
            return this.BtnConvert.Enabled;
        }

        private void EnableButton()
        {
            // BtnBrowse is left to CheckTheAppVisibilityStatus, so it stays off while the output
            // is tied to the source folder.
            this.btnSourceBrowse.Enabled = this.btnConnect.Enabled = this.btnTarget.Enabled = this.BtnConvert.Enabled = true;
            this.CheckTheAppVisibilityStatus();
        }

        /// <summary>
        /// Opens the conversion log and runs the chosen format's flow on conversionThread.
        /// Exchange connects first, from the settings.
        /// </summary>
        private void BtnConvert_Click(object sender, EventArgs e)
        {
            // Re-checks the inputs, so a click that reaches this handler without a node and an
            // output does nothing.
            if (!this.CheckAndEnableDisable())
            {
                return;
            }
            // Source, target and Convert controls are disabled so the tree and source fields
            // cannot change while the worker reads them.
            this.btnSourceBrowse.Enabled = this.btnConnect.Enabled = this.BtnBrowse.Enabled = this.btnTarget.Enabled = this.BtnConvert.Enabled = false;
            this.CloseLogFile();
            // The log lives in the temp folder and is opened for append, so it keeps the lines of
            // earlier runs. FileShare.ReadWrite lets it be opened elsewhere while the run writes.
            this.logFile = new StreamWriter(new FileStream(Path.Combine(Path.GetTempPath(), "EMLConverterWizard.log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite));
            // AutoFlush writes each line to disk at once, so the log is complete up to the last
            // message even if the run stops early.
            this.logFile.AutoFlush = true;
            this.messagesConverted = this.ce5467cd99ac9ce6a6f0110cfc6f3d175 = this.caec23c48f31ed60339c3d1d149636fa5 = false;
            // The selected folder's name is taken here on the UI thread, before the worker starts.
            this.c547d272cd9ffb8ecbe637b6580e7c445 = this.FolderName(this.TtvSelectEmailFolder.SelectedNode);
            if (this.cmbFormat.SelectedIndex == 7)
            {
                try
                {
                    // Exchange credentials come from the application settings, not from the form
                    // fields.
                    this.exchangeClient = new EWSClient(ConfigurationManager.AppSettings["ExchangeMailbox"], ConfigurationManager.AppSettings["ExchangeUser"], ConfigurationManager.AppSettings["ExchangePassword"]);
                    this.c1fa92a1a4010fc39ea1ea6c7498362a3 = this.exchangeClient.GetMailboxInfo();
                }
                catch (Exception exception)
                {
                    winForms.MessageBox.Show(exception.Message, this.messageCaption);
                    // On a failed Exchange connection the controls are re-enabled and no worker is
                    // started.
                    this.EnableButton();
                    return;
                }
            }
            // The order of this array must match the items in cmbFormat, because SelectedIndex is
            // used directly as the index.
            ThreadStart[] flows = { this.ExportToText, this.ExportToPDF_Word, this.ExportToDOC, this.ExportToDOCX, this.CreatePST, this.ConvertMessages, this.MailToDominoNsf, this.CreateFolder };
            this.conversionThread = new Thread(flows[this.cmbFormat.SelectedIndex]);
            // The thread is a foreground thread by default, so the process stays alive until the
            // flow ends.
            this.conversionThread.Start();
        }

        /// <summary>
        /// The source folder of a tree node: an IMAP folder's full name (none for the account
        /// itself), or a local folder's last part.
        /// </summary>
        private string FolderName(TreeNode node)
        {
            if (this.imapClient != null)
            {
                // Drops the count suffix from the last " (": "Sent (3)" gives "Sent" and "A (b)
                // (4)" gives "A (b)". The account root gives "".
                return node.Parent == null ? "" : node.Text.Substring(0, node.Text.LastIndexOf(" ("));
            }
            // "C:\mail" gives "mail"; a child node such as "inbox" has no separator, so
            // LastIndexOfAny returns -1 and the whole text is kept.
            return node.Text.Substring(node.Text.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// Writes each message of the node's folder (the selected one when node is null) in the
        /// form that mode names, under path named after the folder; then, when
        /// flagToProcessSubFolder is set, each child folder one level deeper. folderUri is the
        /// Exchange folder and sourcePath the local folder of this level.
        /// </summary>
        private void ReadFolderStructure(int mode, TreeNode node, FolderInfo pstFolder, string path, string folderUri, string sourcePath)
        {
            bool top = node == null;
            if (top)
            {
                node = this.TtvSelectEmailFolder.SelectedNode;
                // For a local source this is the real folder path, because the root's text is the
                // full source path.
                sourcePath = node.FullPath;
                if (mode == 9)
                {
                    this.cf99c23aae3e2fb6e181b145d5611a184 = path;
                    // Mode 9 keeps the given path in c'f99c23aae3e2fb6e181b145d5611a184' and
                    // writes into a TempEmlFolder below it.
                    path += @"\TempEmlFolder";
                }
                if (mode == 11)
                {
                    folderUri = this.c1144b81f720ba28b90ba5a5964084dea.Uri;
                }
            }
            string name = this.FolderName(node);
            // An empty name, as for the IMAP account root, leaves path unchanged.
            path = Path.Combine(path, name);
            if (mode == 0)
            {
                // Mode 0 adds one PST subfolder per level and passes it down to the child calls.
                pstFolder = pstFolder.AddSubFolder(name);
            }
            if (mode == 11 && !top)
            {
                // Below the top, mode 11 creates one Exchange folder per level under its parent's
                // URI; the top level writes into the starting folder itself.
                folderUri = this.exchangeClient.CreateFolder(folderUri, name).Uri;
            }
            string extension = mode == 1 ? ".txt" : mode == 3 ? ".doc" : mode == 4 ? ".docx" : mode == 7 ? ".pdf" : mode == 9 ? ".eml" : "";
            if (extension.Length > 0)
            {
                // Output folders are created only for the modes that write files; the PST, Domino
                // and Exchange modes create no directories.
                Directory.CreateDirectory(path);
            }

            List<Func<MailMessage>> messages = new List<Func<MailMessage>>();
            if (this.imapClient == null)
            {
                foreach (string file in Directory.GetFiles(sourcePath, "*.eml"))
                {
                    // Messages are wrapped in loaders so a message that fails to load is caught by
                    // the loop below and skips only that message. Each iteration's file is
                    // captured separately.
                    messages.Add(() => MailMessage.Load(file));
                }
            }
            else if (name.Length > 0)
            {
                foreach (ImapMessageInfo info in this.imapClient.ListMessages(name))
                {
                    if (this.PassesFilters(info))
                    {
                        // Only messages accepted by PassesFilters are queued, and each is fetched
                        // by its UniqueId only when the loop reaches it.
                        messages.Add(() => this.imapClient.FetchMessage(info.UniqueId));
                    }
                }
            }

            int index = 0;
            foreach (Func<MailMessage> load in messages)
            {
                string fileName = "";
                try
                {
                    MailMessage message = load();
                    // index is increased only after a successful load; if a load throws, the
                    // failure line repeats the last number and shows an empty fileName.
                    fileName = Path.Combine(path, this.CreateFileName(message, ++index, extension) + extension);
                    string text = "From: " + message.From + "\r\nTo: " + message.To + "\r\nDate: " + message.Date + "\r\nSubject: " + message.Subject + "\r\n\r\n" + message.Body;
                    if (mode == 1)
                    {
                        File.WriteAllText(fileName, text);
                    }
                    else if (mode == 3 || mode == 4 || mode == 7)
                    {
                        // The HTML copy sits next to the target, so "x.doc" uses "x.doc.html".
                        // HtmlEncode inside a pre block makes the body appear as plain text.
                        string html = fileName + ".html";
                        File.WriteAllText(html, "<html><head><meta charset=\"utf-8\"></head><body><pre>" + System.Net.WebUtility.HtmlEncode(text) + "</pre></body></html>");
                        int result = this.office.ConvertFile(html, fileName, mode == 3 ? UseOffice.eDirection.HTML_to_DOC : mode == 4 ? UseOffice.eDirection.HTML_to_DOCX : UseOffice.eDirection.HTML_to_PDF);
                        // The HTML copy is deleted before the result is checked, so a nonzero
                        // result does not leave it behind.
                        File.Delete(html);
                        if (result != 0)
                        {
                            // Throwing sends a failed conversion to the per-message catch, where
                            // it is logged as failed and the loop goes on.
                            throw new IOException("The office suite could not write " + fileName);
                        }
                    }
                    else if (mode == 0)
                    {
                        pstFolder.AddMessage(MapiMessage.FromMailMessage(message));
                    }
                    else if (mode == 9)
                    {
                        message.Save(fileName);
                    }
                    else if (mode == 10)
                    {
                        this.c8d332ddcd460c952364557d8c4758ee1 = this.c0eb2ed39d36bb7a86eed288dd79d3857.CreateDocument();
                        this.c8d332ddcd460c952364557d8c4758ee1.ReplaceItemValue("Subject", message.Subject);
                        this.c8d332ddcd460c952364557d8c4758ee1.ReplaceItemValue("From", message.From);
                        this.c8d332ddcd460c952364557d8c4758ee1.ReplaceItemValue("SendTo", message.To);
                        this.c8d332ddcd460c952364557d8c4758ee1.ReplaceItemValue("PostedDate", message.Date);
                        this.c8d332ddcd460c952364557d8c4758ee1.ReplaceItemValue("Body", message.Body);
                        // Each message becomes its own Domino document with these five items.
                        this.c8d332ddcd460c952364557d8c4758ee1.Save(true, false);
                    }
                    else if (mode == 11)
                    {
                        this.exchangeClient.AppendMessage(folderUri, message);
                    }
                    this.messagesConverted = true;
                    this.logFile.WriteLine("Written: " + sourcePath + " #" + index + " " + fileName);
                }
                catch (Exception exception)
                {
                    // A failure sets c'aec23c48f31ed60339c3d1d149636fa5' and is logged; the
                    // remaining messages are still processed.
                    this.caec23c48f31ed60339c3d1d149636fa5 = true;
                    this.logFile.WriteLine("Failed: " + sourcePath + " #" + index + " " + fileName + ": " + exception.Message);
                }
            }

            if (this.flagToProcessSubFolder)
            {
                foreach (TreeNode child in node.Nodes)
                {
                    // Each child gets this level's output path, PST folder and Exchange URI, so
                    // the output nests the same way as the tree.
                    this.ReadFolderStructure(mode, child, pstFolder, path, folderUri, Path.Combine(sourcePath, child.Text));
                }
            }
            if (top)
            {
                // The walk has finished: the buttons come back on, for the flows of MainWindow.cs too.
                this.ce5467cd99ac9ce6a6f0110cfc6f3d175 = true;
                this.EnableButton();
                if (mode == 10)
                {
                    // At the end of a mode 10 walk, UpdateNsfProgress is called with -2.
                    this.UpdateNsfProgress(-2);
                }
            }
        }
    }
}
