// Stand-in for Aspose.Email's IMAP client (a paid library, not served): the members that the
// program calls, handing the protocol on to MailKit.
using System;
using System.Collections.Generic;
using System.Linq;
using MailKit;
using MailKit.Security;
using MimeKit;

namespace Aspose.Email.Clients.Imap
{
    public class ImapFolderInfo
    {
        public string Name;
        public int TotalMessageCount;
    }

    public class ImapFolderInfoCollection : List<ImapFolderInfo> { }

    public class ImapMessageInfo
    {
        public string Subject;
        public InternetAddressList From;
        public InternetAddressList To;
        public DateTime InternalDate;
        public UniqueId UniqueId;
    }

    public class ImapMessageInfoCollection : List<ImapMessageInfo> { }

    public class ImapClient : IDisposable
    {
        readonly MailKit.Net.Imap.ImapClient imap = new MailKit.Net.Imap.ImapClient();
        IMailFolder current;

        /// <summary>Connects and logs in at once, so a refused login throws here.</summary>
        public ImapClient(string host, int port, string username, string password)
        {
            imap.Connect(host, port, SecureSocketOptions.Auto);
            imap.Authenticate(username, password);
        }

        IMailFolder Folder(string name)
        {
            return name.Length == 0 ? imap.GetFolder(imap.PersonalNamespaces[0]) : imap.GetFolder(name);
        }

        /// <summary>The direct children of folderName ("" for the top level); the caller walks deeper.</summary>
        public ImapFolderInfoCollection ListFolders(string folderName, bool directChildren)
        {
            ImapFolderInfoCollection list = new ImapFolderInfoCollection();
            list.AddRange(Folder(folderName).GetSubfolders(false).Select(f => new ImapFolderInfo { Name = f.FullName }));
            return list;
        }

        public ImapFolderInfo GetFolderInfo(string folderName)
        {
            IMailFolder folder = Folder(folderName);
            folder.Status(StatusItems.Count);
            return new ImapFolderInfo { Name = folder.FullName, TotalMessageCount = folder.Count };
        }

        /// <summary>Opens folderName and lists its messages; FetchMessage reads from it.</summary>
        public ImapMessageInfoCollection ListMessages(string folderName)
        {
            current = Folder(folderName);
            current.Open(FolderAccess.ReadOnly);
            ImapMessageInfoCollection list = new ImapMessageInfoCollection();
            foreach (IMessageSummary s in current.Fetch(0, -1, MessageSummaryItems.Envelope | MessageSummaryItems.InternalDate | MessageSummaryItems.UniqueId))
            {
                list.Add(new ImapMessageInfo { Subject = s.Envelope.Subject ?? "", From = s.Envelope.From, To = s.Envelope.To, InternalDate = s.InternalDate.Value.DateTime, UniqueId = s.UniqueId });
            }
            return list;
        }

        public MailMessage FetchMessage(UniqueId uid)
        {
            return new MailMessage(current.GetMessage(uid));
        }

        public void Dispose()
        {
            imap.Dispose();
        }
    }
}
