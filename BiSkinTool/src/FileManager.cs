using System.IO;
using System.Text;

namespace BiSkinTool
{
    public class FileManager
    {
        public void CopyFolder(string src, string dest)
        {
            FileValidCheck.CopyDir(src, dest);
        }
    }

    public class EncodingType
    {
        /// <summary>
        /// UTF-8 when the file's bytes are UTF-8, the system's default encoding otherwise.
        /// </summary>
        public static Encoding GetType(string path)
        {
            try
            {
                new UTF8Encoding(false, true).GetString(File.ReadAllBytes(path));
                return Encoding.UTF8;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.Default;
            }
        }
    }
}
