/*
 * Drives the conversion runs of a Windows Forms wizard and reports how they ended.
 * ConvertMessages, MailToDominoNsf, CreateFolder and CreatePST each call ReadFolderStructure with
 * a different first argument (9, 10, 11 and 0). Around that call they prepare or finish their own
 * target: a tar.gz of a temporary folder, a Notes database built from a mail template, an Exchange
 * folder, or a Unicode PST. Afterwards each closes the log, shows a result dialog and, for file
 * outputs, opens a folder in Explorer. PassesFilters decides from the checked filter controls
 * whether an IMAP message is taken. CreateFileName builds an output name from a message using the
 * pattern chosen by an int field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Imap = Aspose.Email.Clients.Imap;
using Aspose.Email.Storage.Pst;
using System.IO.Compression;
using System.Diagnostics;
using Domino;
using Chilkat;
using MailMessage = Aspose.Email.MailMessage;

namespace EMLConverterWizard
{
	public partial class MainWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Chooses the name layout in CreateFileName: 0 through 9 each pick a layout, and any other
		/// value gives an empty name.
		/// </summary>
		private int cf30ab92397ec0da4e514e66a39ea36d8;
		/// <summary>
		/// Caption for the TopMostMessageBox dialogs. The plain MessageBox calls in the catch
		/// blocks show no caption.
		/// </summary>
		private string c62a4c0b0f507e4c2de5efff120aec37d = "EML Converter Wizard";
		/// <summary>
		/// When true, the result dialog begins with "Converting procedure has been finished."
		/// ConvertMessages sets it false when the archive step fails or throws.
		/// </summary>
		private bool ce5467cd99ac9ce6a6f0110cfc6f3d175;
		/// <summary>
		/// When true, each run shows a second notice after its result dialog.
		/// </summary>
		private bool caec23c48f31ed60339c3d1d149636fa5;
		/// <summary>
		/// Path that ConvertMessages shows in its result. The part up to its last backslash is the
		/// folder opened in Explorer.
		/// </summary>
		private string cf99c23aae3e2fb6e181b145d5611a184 = "";
		/// <summary>
		/// MailToDominoNsf creates this session and the database below, then sets all three Notes
		/// fields to null when the run ends.
		/// </summary>
		private NotesSessionClass c8445e64ef292ab448a7267098b46d136;
		private NotesDatabase c0eb2ed39d36bb7a86eed288dd79d3857;
		private NotesDocument c8d332ddcd460c952364557d8c4758ee1;
		/// <summary>
		/// CreateFolder needs this client and the mailbox info below to be set before it is called.
		/// It reads RootUri from the mailbox info, and a null field throws into its catch.
		/// </summary>
		private EWSClient exchangeClient;
		private ExchangeMailboxInfo c1fa92a1a4010fc39ea1ea6c7498362a3;
		/// <summary>
		/// Folder that CreateFolder creates on the Exchange server, kept for the run that follows
		/// it.
		/// </summary>
		private ExchangeFolderInfo c1144b81f720ba28b90ba5a5964084dea;
		/// <summary>
		/// Folder name that CreateFolder appends to the destination text. The combined path is
		/// stored in the next field.
		/// </summary>
		private string c547d272cd9ffb8ecbe637b6580e7c445;
		private string cec476da94c4d65b941fdc773146d1a21;
		/// <summary>
		/// PST opened by CreatePST and disposed at the end of its run or on failure.
		/// </summary>
		private PersonalStorage c7ff845c2b78623ebb7bf802952a6a57b;

		/// <summary>
		/// -1: the archive step starts; -2: it has finished.
		/// </summary>
		private void UpdateTgzProgress(int value)
		{
			// Only -1 gives the "creating" text; any other value, not just -2, shows the finished
			// text.
			lblStatus.Text = value == -1 ? "Creating the archive..." : "The archive has been created.";
		}

		/// <summary>
		/// -1: the NSF database is being created; -2: it has been written.
		/// </summary>
		private void UpdateNsfProgress(int value)
		{
			lblStatus.Text = value == -1 ? "Creating the NSF database..." : "The NSF database has been written.";
		}

		private void CloseLogFile()
		{
			// Setting the field to null after closing makes later calls do nothing, and several
			// exit paths call this method.
			if(logFile != null) logFile.Close();
			logFile = null;
		}

		#region --Filters
		/// <summary>
		/// Tells whether the IMAP message passes every checked filter.
		/// </summary>
		private bool PassesFilters(Imap.ImapMessageInfo message)
		{
			// When no filter is checked, every message passes without its fields being read.
			if(!(c0d2bcb315fa54aa8fd5d7ae549dc1030.Checked || cb3028b440309ef7fec23e25307a45300.Checked || c949770c95245867ee00086e5ac091843.Checked || c777201fa026dafd84a52360495465cd9.Checked))
			{
				return true;
			}
			string subject = message.Subject;
			string senders = string.Empty;
			try
			{
				// Each address is appended with a trailing space, so two senders "a" and "b" give
				// "a b ". An exception stops the loop and keeps the addresses gathered so far.
				for(int i = 0; i < message.From.Count; i++)
				{
					senders += message.From[i].ToString();
					senders = senders + " ";
				}
			}
			catch {}

			string To = string.Empty;
			try
			{
				for(int i = 0; i < message.To.Count; i++)
				{
					To += message.To[i].ToString();
					To = To + " ";
				}
			}
			catch {}
			DateTime internalDate = message.InternalDate;
			int checkedFilters = 0;
			int matchedFilters = 0;
			// Each filter runs in its own try block. checkedFilters is raised before the matching work, so
			// an exception in one filter leaves it counted but unmatched, and the message is
			// rejected.
			try{
    
				if(c0d2bcb315fa54aa8fd5d7ae549dc1030.Checked)
				{
					checkedFilters++;
					if(subject.Length > 0)
					{
						subject.Trim();
						// The characters : * ? > < | " \ / together with tab and newline become
						// '_' before matching.
						subject = subject.Replace(':', '_');
						subject = subject.Replace('*', '_');
						subject = subject.Replace('?', '_');
						subject = subject.Replace('>', '_');
						subject = subject.Replace('<', '_');
						subject = subject.Replace('|', '_');
						subject = subject.Replace('\"', '_');
						subject = subject.Replace('\\', '_');
						subject = subject.Replace('/', '_');
						subject = subject.Replace('\t', '_');
						subject = subject.Replace('\n', '_');
					}
					string filterSubVal = c4ef8cd8daaae953588e7ada2f1eff6d6.Text;

					// An empty subject or empty filter text leaves matchedFilters unchanged. So a checked
					// filter with blank text rejects every message.
					if (subject.Length > 0 && filterSubVal.Length > 0)
					{
						// Case-insensitive substring test. The filter "invoice" matches the
						// subject "Your Invoice 42".
						if((subject.ToLower().IndexOf(filterSubVal.ToLower(),0)) != -1)
						{
							matchedFilters++;
						}
					}
				}

			}
			catch{}

			try
			{
				if(cb3028b440309ef7fec23e25307a45300.Checked)
				{
					checkedFilters++;
					if(senders.Length > 0)
					{
						senders.Trim();
						senders = senders.Replace(':', '_');
						senders = senders.Replace('*', '_');
						senders = senders.Replace('?', '_');
						senders = senders.Replace('>', '_');
						senders = senders.Replace('<', '_');
						senders = senders.Replace('|', '_');
						senders = senders.Replace('\"', '_');
						senders = senders.Replace('\\', '_');
						senders = senders.Replace('/', '_');
						senders = senders.Replace('\t', '_');
						senders = senders.Replace('\n', '_');
					}
					string filterSenderVal = c928d8f9e763c467f0416a88d23151cae.Text;
					if(senders.Length > 0 && filterSenderVal.Length > 0)
					{
						if((senders.ToLower().IndexOf(filterSenderVal.ToLower(),0)) != -1)
						{
							matchedFilters++;
						}
					}
				}
			}
			catch{}

			try
			{
				if(c949770c95245867ee00086e5ac091843.Checked)
				{
					checkedFilters++;
					if(To.Length > 0)
					{
						To.Trim();
						To = To.Replace(':', '_');
						To = To.Replace('*', '_');
						To = To.Replace('?', '_');
						To = To.Replace('>', '_');
						To = To.Replace('<', '_');
						To = To.Replace('|', '_');
						To = To.Replace('\"', '_');
						To = To.Replace('\\', '_');
						To = To.Replace('/', '_');
						To = To.Replace('\t', '_');
						To = To.Replace('\n', '_');
					}
					string filterRecipientVal = c7fdf62f74dd36b52bd52abac91459e89.Text;
					if(To.Length > 0 && filterRecipientVal.Length > 0)
					{
						if((To.ToLower().IndexOf(filterRecipientVal.ToLower(),0)) != -1)
						{
							matchedFilters++;
						}
					}
				}
			}
			catch{}

			try
			{
				if(c777201fa026dafd84a52360495465cd9.Checked)
				{
					checkedFilters++;

					DateTime filterDateFrom = cc8a47840e43a6fc6958c8aeb16c51c49.Value;
					DateTime filterDateTo = c8082b24b1e17951e79747c25f0067313.Value;

					// Times are dropped so that only calendar days are compared. A message at
					// 23:59 on the end day still passes. If the start day is after the end day, no
					// message can match.
					DateTime dateFrom = new DateTime(                         
						filterDateFrom.Year,
						filterDateFrom.Month,
						filterDateFrom.Day);
	                
					DateTime dateToCompareFrom = new DateTime(
						internalDate.Year,
						internalDate.Month,
						internalDate.Day);
					int differenceDateFrom = DateTime.Compare(dateToCompareFrom, dateFrom);
	                
					// The start and end days are included. With a range of day 1 to day 5, messages
					// from day 1 through day 5 pass.
					if(differenceDateFrom >= 0)
					{
						DateTime dateTo = new DateTime(
							filterDateTo.Year,
							filterDateTo.Month,
							filterDateTo.Day);
						int differenceDateTo = DateTime.Compare(dateToCompareFrom, dateTo);
						if(differenceDateTo <= 0)
						{
							matchedFilters++;                        
						}
					}
				}
			}
			catch{}

			// A message passes only when every checked filter matched. checkedFilters counts the checked
			// filters and matchedFilters counts the matches. With subject and date checked but only the
			// subject matching, checkedFilters is 2 and matchedFilters is 1, so the message is rejected.
			if(matchedFilters > 0)
			{
				if(checkedFilters == matchedFilters) return true;
			}

			return false;

		}
		#endregion
		#region --
		/// <summary>
		/// Method CreateFileName
		/// </summary>
		private string CreateFileName(MailMessage message, int i, string extension)
		{
			// Each part starts empty. A failed read, such as a null Subject throwing on Length,
			// leaves that part empty, and the name is built without it.
			string filePath = string.Empty;
			string subject = string.Empty;
			string senders = string.Empty;
			string sentDay = string.Empty;
			string sentMonth = string.Empty;
			string sentYear = string.Empty;
			string sentHour = string.Empty;
			string sentMinute = string.Empty;
			string sentSecond = string.Empty;
			try
			{
				if(message.Subject.Length > 0)
				{
					subject = message.Subject;
					subject.Trim();
					subject = subject.Replace(':', '_');
					subject = subject.Replace('*', '_');
					subject = subject.Replace('?', '_');
					subject = subject.Replace('>', '_');
					subject = subject.Replace('<', '_');
					subject = subject.Replace('|', '_');
					subject = subject.Replace('\"', '_');
					subject = subject.Replace('\\', '_');
					subject = subject.Replace('/', '_');
					subject = subject.Replace('\t', '_');
					subject = subject.Replace('\n', '_');
				}
			}
			catch {}

			try
			{
				if(message.From.ToString().Length > 0)
				{
					senders = message.From.ToString();
					if(senders.Length > 0)
					{
						senders.Trim();
						senders = senders.Replace(':', '_');
						senders = senders.Replace('*', '_');
						senders = senders.Replace('?', '_');
						senders = senders.Replace('>', '_');
						senders = senders.Replace('<', '_');
						senders = senders.Replace('|', '_');
						senders = senders.Replace('\"', '_');
						senders = senders.Replace('\\', '_');
						senders = senders.Replace('/', '_');
						senders = senders.Replace('\t', '_');
						senders = senders.Replace('\n', '_');
					}
				}
			}
			catch {}

			try{
				// The numbers are not zero-padded, so day 3 of month 2 gives "3" and "2".
				sentDay = message.Date.Day.ToString();
				sentMonth = message.Date.Month.ToString();
				sentYear = message.Date.Year.ToString();
				sentHour = message.Date.Hour.ToString();
				sentMinute = message.Date.Minute.ToString();
				sentSecond = message.Date.Second.ToString();
			}
			catch{}

			if(cf30ab92397ec0da4e514e66a39ea36d8 == 0)
			{
				// Example: subject "Re: Hi" on day 3 of month 2 gives "Re_ Hi_3_2_" followed by
				// the year.
				filePath = subject + "_" + sentDay + "_" + sentMonth+ "_" + sentYear;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 1)
			{
				filePath = senders + "_" + subject + "_" + sentYear+ "_" + sentMonth+ "_" + sentDay;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 2)
			{
				filePath = senders + "_" + subject + "_" + sentDay+ "_" + sentMonth+ "_" + sentYear;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 3)
			{
				filePath = sentDay + "_" + sentMonth+ "_" + sentYear + "_" + senders+ "_" + subject;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 4)
			{
				filePath =  sentYear + "_" + sentMonth + "_" + sentDay + "_" + sentHour+ "_" + sentMinute + "_" + sentSecond + "_" + senders+ "_" + subject;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 5)
			{
				// Hour and minute are joined with no separator. 9:05 gives "95" and 9:50 gives
				// "950".
				filePath = sentYear + "_" + sentMonth + "_" + sentDay + "_" + sentHour + sentMinute;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 6)
			{
				filePath = senders + "_" + sentYear+ "_" + sentMonth+ "_" + sentDay+ "_" + sentHour + sentMinute;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 7)
			{
				filePath = sentMonth + "_" + sentDay+ "_" + sentYear+ "_" + subject+ "_" + senders;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 8)
			{
				filePath = sentYear + "_" + sentMonth + "_" + sentDay + "_" + senders+ "_" + subject;
			}
			else if(cf30ab92397ec0da4e514e66a39ea36d8 == 9)
			{
				// Layout 9 uses only the caller's counter, so the names are "1", "2" and so on.
				filePath = i.ToString();
			}
			// Any layout value outside 0–9 reaches this line with filePath still empty.
			return filePath;
		}
		#endregion
		#region --
		/// <summary>
		/// Runs ReadFolderStructure with 9 against the destination text. It then packs
		/// destination\TempEmlFolder into a tgz next to that folder and deletes the temporary
		/// folder only after the archive is written.
		/// </summary>
		private void ConvertMessages()
		{
			try
			{
				//to create the tree structure folder and to backup the current files
				ReadFolderStructure(9, null, null, cea70724068322cbc6be9108777d5b610.Text, "", "");
				try
				{
					//to prepare for creating the tgz file
					string TempPath = this.cea70724068322cbc6be9108777d5b610.Text + @"\TempEmlFolder";
					string archiveFolder =  this.cea70724068322cbc6be9108777d5b610.Text + @"\TempEmlFolder";
					string backupFileName = String.Empty;
					// TempPath and archiveFolder start equal. Cutting at the last backslash turns
					// archiveFolder into the destination folder and backupFileName into
					// "TempEmlFolder".
					int pos = TempPath.LastIndexOf('\\');
					if (pos != -1)
					{
						archiveFolder = archiveFolder.Substring(0, pos);
						backupFileName = TempPath.Substring((pos+1));
					}
					UpdateTgzProgress(-1);
					// Each later step runs only when the one before it returned true, so the first
					// failure skips everything after it.
					Chilkat.Tar tar = new Chilkat.Tar();
					bool success = tar.UnlockComponent("CHILKAT_UNLOCK_CODE");

					if (success == true)
					{
						tar.WriteFormat = "targz";
						//  Add the files in the directory to the object,
						//  and also recurse into subdirectories.
						success = tar.AddDirRoot(TempPath);
						if (success == true)
						{
							int dotPos = backupFileName.LastIndexOf('.');
							if (dotPos != -1) backupFileName = backupFileName.Remove(dotPos, (backupFileName.Length - dotPos));
							// Example: destination "C:\Out" gives archiveFolder "C:\Out" and
							// backupFileName "TempEmlFolder", with no dot to strip. The archive is
							// therefore "C:\Out\TempEmlFolder_CORR.tgz".
							string tgzPath = archiveFolder + @"\" + backupFileName + "_CORR" + ".tgz";
							success = tar.WriteTarGz(tgzPath);
							if (success == true)
							{
								UpdateTgzProgress(-2);
								// The temporary folder is removed only after WriteTarGz succeeds.
								// Any earlier failure leaves its files in place.
								Directory.Delete(TempPath, true);
							}
						}
					}
					// A refused unlock or a failed archive leaves the run unfinished.
					if (success != true) ce5467cd99ac9ce6a6f0110cfc6f3d175 = false;
				}
				catch { ce5467cd99ac9ce6a6f0110cfc6f3d175 = false; }
				string resultMessage = "";
				if(ce5467cd99ac9ce6a6f0110cfc6f3d175 == true) resultMessage = "Converting procedure has been finished.  ";
				resultMessage += "Please verify the Destination Folder, " + cf99c23aae3e2fb6e181b145d5611a184;

				string targetFolder = string.Empty;
				// Remove(pos + 1) keeps the trailing backslash, so "C:\Out\run.log" gives
				// "C:\Out\". A path with no backslash leaves targetFolder empty; Directory.Exists
				// then returns false and Explorer is not opened.
				int posLog = cf99c23aae3e2fb6e181b145d5611a184.LastIndexOf('\\');
				if (posLog != -1)
				{
					targetFolder = cf99c23aae3e2fb6e181b145d5611a184.Remove(posLog + 1);
				}

				// The log is closed before the blocking dialogs are shown.
				CloseLogFile();
				TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				if(caec23c48f31ed60339c3d1d149636fa5 == true)
				{
					resultMessage = "There are many temporary HTML files created in the SaveMSGtoHTML folder. It is recommended to delete those files after the whole conversion is completed.";
					TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				}

				if(Directory.Exists(targetFolder))
				{
					Process.Start("explorer", targetFolder);
				}
			}
			catch(System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}
		#endregion


		#region --mail to domino nsf --
		/// <summary>
		/// Starts a Notes session and creates the target database from the mail template matching
		/// the Notes version. It then runs ReadFolderStructure with 10 and reports the result. A
		/// failure in either setup step shows an error, closes the log and returns before any items
		/// are processed.
		/// </summary>
		private void MailToDominoNsf()
		{
			try
			{
				var templateVersion = string.Empty;
				NotesDatabase templateDb;
				try
				{
					UpdateNsfProgress(-1);
					c8445e64ef292ab448a7267098b46d136 = new NotesSessionClass();
					c8445e64ef292ab448a7267098b46d136.Initialize("");

					// Example: "Release 9.0.1" becomes "9.0.1", then "9.0", then "90", which
					// selects "mail/template90.ntf". A version string shorter than three
					// characters makes Substring throw, and that is reported as a Notes
					// initialization failure.
					string notesVersion = c8445e64ef292ab448a7267098b46d136.NotesVersion;
					notesVersion = notesVersion.Replace("Release ","");
					templateVersion = notesVersion.Substring(0, 3);
					if(templateVersion.Length > 0)
					{
						templateVersion = templateVersion.Replace(".","");
						templateVersion = templateVersion.Replace(" ","");
					}
				}
				catch
				{
					string errorMessage = "Lotus Notes could not be initialized. Please verify that Lotus Notes is installed and configured.";
					TopMostMessageBox.Show(errorMessage, c62a4c0b0f507e4c2de5efff120aec37d, MessageBoxButtons.OK);
					CloseLogFile();
					return;
				}

				templateDb = null;
				try
				{
					c8d332ddcd460c952364557d8c4758ee1 = null;
					c0eb2ed39d36bb7a86eed288dd79d3857 = null;
					var toPath = cea70724068322cbc6be9108777d5b610.Text;
					var templateFileName = @"mail/template" + templateVersion + ".ntf";
					templateDb = c8445e64ef292ab448a7267098b46d136.GetDatabase("", templateFileName, true);
					// The new database is written at the destination text, and the Default ACL
					// entry gets reader access.
					c0eb2ed39d36bb7a86eed288dd79d3857 = templateDb.CreateFromTemplate("", toPath, true, 0);
					c0eb2ed39d36bb7a86eed288dd79d3857.GrantAccess("Default", ACLLEVEL.ACLLEVEL_READER);
				}
				catch
				{
					string errorMessage = "The NSF file could not be created from the mail template.";
					TopMostMessageBox.Show(errorMessage, c62a4c0b0f507e4c2de5efff120aec37d, MessageBoxButtons.OK);
					CloseLogFile();
					return;
				}

				ReadFolderStructure(10, null, null, cea70724068322cbc6be9108777d5b610.Text, "", "");

				try
				{
					// Clearing the Notes references ends the run's hold on the session and the
					// databases.
					c8d332ddcd460c952364557d8c4758ee1 = null;
					c0eb2ed39d36bb7a86eed288dd79d3857 = null;
					templateDb = null;
					c8445e64ef292ab448a7267098b46d136 = null;
				}
				catch {}

				string resultMessage = "";
				if(ce5467cd99ac9ce6a6f0110cfc6f3d175 == true) resultMessage = "Converting procedure has been finished.  ";
				string destPath = cea70724068322cbc6be9108777d5b610.Text.Trim();
				resultMessage += "Please verify the Destination Folder, " + destPath;

				var nsfPath = string.Empty;
				// nsfPath is the folder of the destination text with its trailing backslash. A
				// path with no backslash leaves it empty, so Explorer is not opened.
				int pos = cea70724068322cbc6be9108777d5b610.Text.LastIndexOf('\\');
				if (pos != -1)
				{
					nsfPath = cea70724068322cbc6be9108777d5b610.Text.Remove(pos + 1);
				}

				CloseLogFile();
				TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				if(caec23c48f31ed60339c3d1d149636fa5 == true)
				{
					resultMessage = "It is recommended to manually analyze each converted item using MFCMAPI or Outlook for any missing attachment or corruption.";
					TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				}

				if(Directory.Exists(nsfPath))
				{
					Process.Start("explorer", nsfPath);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				CloseLogFile();
			}
		}
		#endregion
		/// <summary>
		/// The Exchange target path is the destination text plus the folder name held in
		/// c547d272cd9ffb8ecbe637b6580e7c445, for example "Inbox\Converted".
		/// </summary>
		private void CreateFolder()
		{
			try
			{
				string OutlookItemPath = this.cea70724068322cbc6be9108777d5b610.Text + @"\" + c547d272cd9ffb8ecbe637b6580e7c445;
				cec476da94c4d65b941fdc773146d1a21 = OutlookItemPath;

				// The folder is created under the mailbox root using the full combined path.
				// ReadFolderStructure then runs with 11 and empty path arguments, so it can rely
				// only on the fields set here.
				c1144b81f720ba28b90ba5a5964084dea = exchangeClient.CreateFolder(c1fa92a1a4010fc39ea1ea6c7498362a3.RootUri, OutlookItemPath);
						
				ReadFolderStructure(11, null, null, "", "", "");

				string resultMessage = "";
				if(ce5467cd99ac9ce6a6f0110cfc6f3d175 == true) resultMessage = "Converting procedure has been finished.  ";
				resultMessage += "Please verify the path, " + cea70724068322cbc6be9108777d5b610.Text.Trim();

				CloseLogFile();
				TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				if(caec23c48f31ed60339c3d1d149636fa5 == true)
				{
					resultMessage = "It is recommended to manually analyze each converted item using MFCMAPI or Outlook for any missing attachment or corruption.";
					TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				}
			}
			catch(System.Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
				CloseLogFile();
            }
		}
		//--Create PST file
		private void CreatePST()
		{
			try
			{
				// The PST is created at the trimmed destination text in Unicode format. Its
				// store's display name is set from the FileName of
				// c21ba6160fa573084624c7437999da1ea.
				c7ff845c2b78623ebb7bf802952a6a57b = PersonalStorage.Create(cea70724068322cbc6be9108777d5b610.Text.Trim(), FileFormatVersion.Unicode);
				c7ff845c2b78623ebb7bf802952a6a57b.Store.ChangeDisplayName(c21ba6160fa573084624c7437999da1ea.FileName);
				ReadFolderStructure(0, null, c7ff845c2b78623ebb7bf802952a6a57b.RootFolder, "", "", "");

				// Disposing before the dialogs releases the PST before Explorer shows its folder.
				c7ff845c2b78623ebb7bf802952a6a57b.Dispose();
                
				string resultMessage = "";
				if(ce5467cd99ac9ce6a6f0110cfc6f3d175 == true) resultMessage = "Converting procedure has been finished.  ";
				resultMessage += "Please verify the Destination Folder, " + cea70724068322cbc6be9108777d5b610.Text.Trim();

				var pstPath = string.Empty;
				int pos = cea70724068322cbc6be9108777d5b610.Text.LastIndexOf('\\');
				if (pos != -1)
				{
					// pstPath keeps the trailing backslash, so "C:\Out\mail.pst" gives "C:\Out\".
					pstPath = cea70724068322cbc6be9108777d5b610.Text.Remove(pos + 1);
                }

				CloseLogFile();
				TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				if(caec23c48f31ed60339c3d1d149636fa5 == true)
				{
				    resultMessage = "It is recommended to manually analyze each converted item using MFCMAPI or Outlook for any missing attachment or corruption.";
				    TopMostMessageBox.Show(resultMessage, c62a4c0b0f507e4c2de5efff120aec37d);
				}

				if(Directory.Exists(pstPath))
				{
					Process.Start("explorer", pstPath);
				}
			}
			catch(System.Exception ex)
			{
				// The null check covers a failure inside PersonalStorage.Create before the field
				// has ever been assigned.
				if (c7ff845c2b78623ebb7bf802952a6a57b != null) c7ff845c2b78623ebb7bf802952a6a57b.Dispose();
				System.Windows.Forms.MessageBox.Show(ex.Message);
				CloseLogFile();
            }
		}
	}
}
