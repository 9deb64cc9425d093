// Stand-in for the Lotus Notes (Domino) classes: Notes is a host program, so a database is a plain
// text file at its path, holding its template, its access entries and each saved document's items.
using System;
using System.IO;

namespace Domino
{
    public enum ACLLEVEL { ACLLEVEL_READER }

    public class NotesSessionClass
    {
        public string NotesVersion { get { return "Release 9.0.1"; } }

        public void Initialize(string password)
        {
        }

        public NotesDatabase GetDatabase(string server, string fileName, bool createOnFail)
        {
            return new NotesDatabase { FilePath = fileName };
        }
    }

    public class NotesDatabase
    {
        internal string FilePath;

        public NotesDatabase CreateFromTemplate(string server, string fileName, bool inherit, int maxSize)
        {
            NotesDatabase db = new NotesDatabase { FilePath = fileName };
            File.WriteAllText(fileName, "Notes database from template " + FilePath + Environment.NewLine);
            return db;
        }

        public void GrantAccess(string name, ACLLEVEL level)
        {
            File.AppendAllText(FilePath, "Access: " + name + " " + level + Environment.NewLine);
        }

        public NotesDocument CreateDocument()
        {
            return new NotesDocument { Database = this };
        }
    }

    public class NotesDocument
    {
        internal NotesDatabase Database;
        string items = "";

        public void ReplaceItemValue(string itemName, object value)
        {
            items += itemName + ": " + value + Environment.NewLine;
        }

        public bool Save(bool force, bool createResponse)
        {
            File.AppendAllText(Database.FilePath, "Document" + Environment.NewLine + items + Environment.NewLine);
            return true;
        }
    }
}
