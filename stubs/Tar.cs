// Stand-in for Chilkat.Tar (a paid library, not served). Its unlock is a licence check and always
// refuses, so the archive calls behind it are never reached and write nothing.
namespace Chilkat
{
    public class Tar
    {
        public string WriteFormat;

        public bool UnlockComponent(string unlockCode)
        {
            return false;
        }

        public bool AddDirRoot(string dirPath)
        {
            return false;
        }

        public bool WriteTarGz(string tgzPath)
        {
            return false;
        }
    }
}
