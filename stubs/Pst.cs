// Stand-in for Aspose.Email's PST writer (a paid library; no served package writes PST): a plain
// text file at the PST path, with a line per folder and each message's MIME text below it.
using System;
using System.IO;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode }

    public class PersonalStorage : IDisposable
    {
        internal StreamWriter Writer;

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            PersonalStorage pst = new PersonalStorage { Writer = new StreamWriter(path) };
            pst.Writer.WriteLine("PST (" + version + ")");
            return pst;
        }

        public PersonalStorage Store { get { return this; } }
        public FolderInfo RootFolder { get { return new FolderInfo { Storage = this, Path = "" }; } }

        public void ChangeDisplayName(string name)
        {
            Writer.WriteLine("Display name: " + name);
        }

        public void Dispose()
        {
            Writer.Dispose();
        }
    }

    public class FolderInfo
    {
        internal PersonalStorage Storage;
        internal string Path;

        public FolderInfo AddSubFolder(string name)
        {
            FolderInfo folder = new FolderInfo { Storage = Storage, Path = Path + "/" + name };
            Storage.Writer.WriteLine("Folder: " + folder.Path);
            return folder;
        }

        public void AddMessage(MapiMessage message)
        {
            Storage.Writer.WriteLine("Message in " + Path + ":");
            Storage.Writer.Flush();
            message.Message.Mime.WriteTo(Storage.Writer.BaseStream);
            Storage.Writer.WriteLine();
        }
    }
}
