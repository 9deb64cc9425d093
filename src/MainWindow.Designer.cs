using System;
using System.Drawing;
using System.Windows.Forms;

namespace EMLConverterWizard
{
    partial class MainWindow
    {
        private Button btnSourceBrowse = new Button();
        private TextBox txtServer = new TextBox();
        private TextBox txtPort = new TextBox();
        private TextBox txtUser = new TextBox();
        private TextBox txtPassword = new TextBox();
        private Button btnConnect = new Button();
        private TreeView TtvSelectEmailFolder = new TreeView();
        private Label lblStatus = new Label();
        private TextBox TxtDestinationDirectory = new TextBox();
        private Button BtnBrowse = new Button();
        private CheckBox ChkExistingFolder = new CheckBox();
        private CheckBox chkSubFolders = new CheckBox();
        private TextBox cea70724068322cbc6be9108777d5b610 = new TextBox();
        private Button btnTarget = new Button();
        private SaveFileDialog c21ba6160fa573084624c7437999da1ea = new SaveFileDialog();
        private FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
        private ComboBox cmbFileName = new ComboBox();
        private ComboBox cmbFormat = new ComboBox();
        private CheckBox c0d2bcb315fa54aa8fd5d7ae549dc1030 = new CheckBox();
        private TextBox c4ef8cd8daaae953588e7ada2f1eff6d6 = new TextBox();
        private CheckBox cb3028b440309ef7fec23e25307a45300 = new CheckBox();
        private TextBox c928d8f9e763c467f0416a88d23151cae = new TextBox();
        private CheckBox c949770c95245867ee00086e5ac091843 = new CheckBox();
        private TextBox c7fdf62f74dd36b52bd52abac91459e89 = new TextBox();
        private CheckBox c777201fa026dafd84a52360495465cd9 = new CheckBox();
        private DateTimePicker cc8a47840e43a6fc6958c8aeb16c51c49 = new DateTimePicker();
        private DateTimePicker c8082b24b1e17951e79747c25f0067313 = new DateTimePicker();
        private Button BtnConvert = new Button();
        private LinkLabel lnkHelp = new LinkLabel();
        private LinkLabel lnkOnlineHelp = new LinkLabel();

        private T Place<T>(T control, string text, int x, int y, int width) where T : Control
        {
            control.Text = text;
            control.Location = new Point(x, y);
            control.Width = width;
            this.Controls.Add(control);
            return control;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Text = "EML Converter Wizard";
            this.ClientSize = new Size(820, 500);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;

            Place(btnSourceBrowse, "Local folder of .eml files...", 12, 10, 250);
            Place(new Label(), "IMAP server", 12, 47, 80);
            Place(txtServer, "", 95, 44, 180);
            Place(new Label(), "Port", 285, 47, 40);
            Place(txtPort, "143", 328, 44, 50);
            Place(new Label(), "User", 388, 47, 40);
            Place(txtUser, "", 430, 44, 140);
            Place(new Label(), "Password", 580, 47, 70);
            Place(txtPassword, "", 652, 44, 70).UseSystemPasswordChar = true;
            Place(btnConnect, "Connect", 732, 42, 76);
            Place(TtvSelectEmailFolder, "", 12, 80, 260).Height = 340;
            Place(lblStatus, "", 12, 430, 796);

            Place(new Label(), "Output folder", 290, 83, 110);
            Place(TxtDestinationDirectory, "", 405, 80, 310);
            Place(BtnBrowse, "Browse...", 725, 78, 83);
            Place(ChkExistingFolder, "Save next to the source folder", 405, 108, 250).Visible = false;
            Place(chkSubFolders, "Include sub folders", 665, 108, 150);
            Place(new Label(), "Target (PST/NSF file, EML or Exchange folder)", 290, 137, 330);
            Place(cea70724068322cbc6be9108777d5b610, "", 405, 163, 310);
            Place(btnTarget, "Save as...", 725, 161, 83);
            Place(new Label(), "File names", 290, 195, 110);
            Place(cmbFileName, "", 405, 192, 403).DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFileName.Items.AddRange(new object[] { "Subject_Day_Month_Year", "Sender_Subject_Year_Month_Day", "Sender_Subject_Day_Month_Year", "Day_Month_Year_Sender_Subject", "Year_Month_Day_Hour_Minute_Second_Sender_Subject", "Year_Month_Day_HourMinute", "Sender_Year_Month_Day_HourMinute", "Month_Day_Year_Subject_Sender", "Year_Month_Day_Sender_Subject", "Index" });
            cmbFileName.SelectedIndex = 0;
            Place(new Label(), "Format", 290, 228, 110);
            Place(cmbFormat, "", 405, 225, 200).DropDownStyle = ComboBoxStyle.DropDownList;
            cmbFormat.Items.AddRange(new object[] { "Text", "PDF", "DOC", "DOCX", "PST", "EML", "Lotus Notes (NSF)", "Exchange" });
            cmbFormat.SelectedIndex = 0;

            Place(c0d2bcb315fa54aa8fd5d7ae549dc1030, "Subject contains", 290, 265, 150);
            Place(c4ef8cd8daaae953588e7ada2f1eff6d6, "", 445, 263, 363);
            Place(cb3028b440309ef7fec23e25307a45300, "Sender contains", 290, 295, 150);
            Place(c928d8f9e763c467f0416a88d23151cae, "", 445, 293, 363);
            Place(c949770c95245867ee00086e5ac091843, "Recipient contains", 290, 325, 150);
            Place(c7fdf62f74dd36b52bd52abac91459e89, "", 445, 323, 363);
            Place(c777201fa026dafd84a52360495465cd9, "Date from", 290, 355, 150);
            Place(cc8a47840e43a6fc6958c8aeb16c51c49, "", 445, 353, 170).Format = DateTimePickerFormat.Short;
            Place(new Label(), "to", 622, 357, 25);
            Place(c8082b24b1e17951e79747c25f0067313, "", 650, 353, 158).Format = DateTimePickerFormat.Short;
            Place(BtnConvert, "Convert", 685, 390, 123).Enabled = false;
            Place(lnkHelp, "Help", 12, 465, 60);
            Place(lnkOnlineHelp, "Online help", 80, 465, 100);

            this.FormClosing += new FormClosingEventHandler(this.MainWindow_FormClosing);
            this.TxtDestinationDirectory.TextChanged += new EventHandler(this.TxtDestinationDirectory_TextChanged);
            this.cea70724068322cbc6be9108777d5b610.TextChanged += (sender, e) => this.CheckAndEnableDisable();
            this.cmbFormat.SelectedIndexChanged += (sender, e) => this.CheckAndEnableDisable();
            this.lblStatus.Click += new EventHandler(this.lblStatus_Click);
            this.TtvSelectEmailFolder.Click += new EventHandler(this.TtvSelectEmailFolder_Click);
            this.TtvSelectEmailFolder.AfterSelect += new TreeViewEventHandler(this.TtvSelectEmailFolder_Click);
            this.ChkExistingFolder.CheckedChanged += new EventHandler(this.ChkExistingFolder_CheckedChanged);
            this.lnkHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            this.lnkOnlineHelp.Click += new EventHandler(this.lnkOnlineHelp_OnClick);
            this.chkSubFolders.CheckedChanged += (sender, e) => this.flagToProcessSubFolder = this.chkSubFolders.Checked;
            this.cmbFileName.SelectedIndexChanged += (sender, e) => this.cf30ab92397ec0da4e514e66a39ea36d8 = this.cmbFileName.SelectedIndex;
            this.btnSourceBrowse.Click += new EventHandler(this.btnSourceBrowse_Click);
            this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
            this.BtnBrowse.Click += new EventHandler(this.BtnBrowse_Click);
            this.btnTarget.Click += new EventHandler(this.btnTarget_Click);
            this.BtnConvert.Click += new EventHandler(this.BtnConvert_Click);
            this.ResumeLayout(false);
        }
    }
}
