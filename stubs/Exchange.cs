// Stand-in for Aspose.Email's Exchange client: Exchange is a server host, so the mailbox is a
// local folder (named by the mailbox setting), each folder a directory and each message an .eml.
using System.IO;

namespace Aspose.Email.Clients.Exchange
{
    public class ExchangeMailboxInfo
    {
        public string RootUri;
    }

    public class ExchangeFolderInfo
    {
        public string Uri;
    }

    public class EWSClient
    {
        readonly string mailbox;

        public EWSClient(string mailboxUri, string username, string password)
        {
            mailbox = Path.GetFullPath(mailboxUri);
        }

        public ExchangeMailboxInfo GetMailboxInfo()
        {
            return new ExchangeMailboxInfo { RootUri = Directory.CreateDirectory(mailbox).FullName };
        }

        public ExchangeFolderInfo CreateFolder(string parentUri, string folderName)
        {
            return new ExchangeFolderInfo { Uri = Directory.CreateDirectory(Path.Combine(parentUri, folderName)).FullName };
        }

        public void AppendMessage(string folderUri, MailMessage message)
        {
            message.Save(Path.Combine(folderUri, Directory.GetFiles(folderUri).Length + 1 + ".eml"));
        }
    }
}
