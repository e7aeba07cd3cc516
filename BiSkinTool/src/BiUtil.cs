using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BiSkinTool
{
    public class BiUtil
    {
        public static void handleException(Exception e)
        {
            MessageBox.Show(e.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Deletes the folder with its contents; a missing folder is no error.
        /// </summary>
        public static void DeleteFolder(string path)
        {
            DeleteFolder(path, true);
        }

        /// <summary>
        /// With deleteSelf false only the contents go and the folder stays.
        /// </summary>
        public static void DeleteFolder(string path, bool deleteSelf)
        {
            if (!Directory.Exists(path))
            {
                return;
            }
            if (deleteSelf)
            {
                Directory.Delete(path, true);
                return;
            }
            foreach (string dir in Directory.GetDirectories(path))
            {
                Directory.Delete(dir, true);
            }
            foreach (string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Keeps the imported skin as zipPath and unpacked beside it (zipPath without ".zip"), the
        /// folder that "重置到最初" copies back.
        /// </summary>
        public static void BackUp(string file, string zipPath)
        {
            string folder = zipPath.Substring(0, zipPath.LastIndexOf('.'));
            Directory.CreateDirectory(zipPath.Substring(0, zipPath.LastIndexOf('\\')));
            File.Copy(file, zipPath, true);
            DeleteFolder(folder);
            BackEdit.ExtractZip(zipPath, folder);
        }

        public static Bitmap GetPart(Image originalImg, int pPartStartPointX, int pPartStartPointY, int pPartWidth, int pPartHeight, int pOrigStartPointX, int pOrigStartPointY)
        {
            return BiKeyLable.GetPart(originalImg, pPartStartPointX, pPartStartPointY, pPartWidth, pPartHeight, pOrigStartPointX, pOrigStartPointY);
        }
    }

    public static class Log
    {
        public static void d(string msg)
        {
            System.Diagnostics.Debug.WriteLine(msg);
        }

        public static void d(object msg)
        {
            d(Convert.ToString(msg));
        }

        public static void d(string tag, string msg)
        {
            d(tag + ": " + msg);
        }
    }

    public static class ColorExtension
    {
        /// <summary>
        /// AARRGGBB, as BiCssStyle.LoadStyles reads it back.
        /// </summary>
        public static string ToHexColor(this Color color)
        {
            return color.ToArgb().ToString("X8");
        }
    }
}
