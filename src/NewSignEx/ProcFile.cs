/*
 * Carries one file through processing, together with the path of its signature file and the result
 * fields for that file. bFile and bCA read the disk again on every access.
 */
using System.IO;

namespace NewSignEx
{
    public class ProcFile
    {
        public ProcFile(FileInfo file)
        {
            this.file = file;
        }

        public FileInfo file;
        public byte[] bFile
        {
            get
            {
                return File.ReadAllBytes(file.FullName);
            }
        }
        public byte[] bCA
        {
            get
            {
                return File.ReadAllBytes(file_ca);
            }
            set
            {
                // With no file_ca set, the data goes next to the source file with ".s" appended;
                // the getter reads file_ca only.
                File.WriteAllBytes(string.IsNullOrEmpty(file_ca) ? file.FullName + ".s" : file_ca, value);
            }
        }

        public string file_ca;
        public string sign_owner;
        public string result;
        public string resultLog = "";
        public string NameKAID;
        public bool IsError;
        public int ErrCode;
        public System.DateTime CaDate;
    }
}
