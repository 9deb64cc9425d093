// Stand-in for SautinSoft.UseOffice (a paid library that drives an office suite, not served): it
// hands each conversion on to LibreOffice (soffice --headless --convert-to).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SautinSoft
{
    public class UseOffice
    {
        public enum eDirection { HTML_to_PDF, HTML_to_DOC, HTML_to_DOCX }

        public string Serial;

        static string Soffice()
        {
            return (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)
                .Select(dir => Path.Combine(dir, "soffice")).FirstOrDefault(File.Exists);
        }

        /// <summary>0 when an office suite is found, 4 when none is.</summary>
        public int InitWord()
        {
            return Soffice() == null ? 4 : 0;
        }

        public int CloseWord()
        {
            return 0;
        }

        /// <summary>Converts an HTML file; 0 on success, 1 when the office suite wrote nothing.</summary>
        public int ConvertFile(string inputFile, string outputFile, eDirection direction)
        {
            string soffice = Soffice();
            if (soffice == null) return 4;
            string format = direction.ToString().Substring(8).ToLower();
            string work = Path.Combine(Path.GetTempPath(), "UseOffice_" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo start = new ProcessStartInfo(soffice, "-env:UserInstallation=file://" + work + "/profile --headless --infilter=\"HTML (StarWriter)\" --convert-to " + format + " --outdir \"" + work + "\" \"" + Path.GetFullPath(inputFile) + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                process.StandardOutput.ReadToEnd();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
            }
            string written = Path.Combine(work, Path.GetFileNameWithoutExtension(inputFile) + "." + format);
            int result = 1;
            if (File.Exists(written))
            {
                File.Copy(written, outputFile, true);
                result = 0;
            }
            Directory.Delete(work, true);
            return result;
        }
    }
}
