// Stand-in for Aspose.Email's message types (a paid library, not served): the members that the
// program calls, handing the MIME work on to MimeKit.
using System;
using MimeKit;

namespace Aspose.Email
{
    public class MailMessage
    {
        internal readonly MimeMessage Mime;

        internal MailMessage(MimeMessage mime)
        {
            Mime = mime;
        }

        public static MailMessage Load(string path)
        {
            return new MailMessage(MimeMessage.Load(path));
        }

        public string Subject { get { return Mime.Subject ?? ""; } }
        public InternetAddressList From { get { return Mime.From; } }
        public InternetAddressList To { get { return Mime.To; } }
        public DateTime Date { get { return Mime.Date.DateTime; } }
        public string Body { get { return Mime.TextBody ?? ""; } }

        public void Save(string path)
        {
            Mime.WriteTo(path);
        }
    }
}

namespace Aspose.Email.Mapi
{
    public class MapiMessage
    {
        internal MailMessage Message;

        public static MapiMessage FromMailMessage(MailMessage message)
        {
            return new MapiMessage { Message = message };
        }
    }
}
