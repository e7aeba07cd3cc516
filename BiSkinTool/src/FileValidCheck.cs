/*
 * Static helpers that validate a skin folder, copy and delete directory trees, capture a panel as
 * an image and shrink image bytes. CheckFileValid chains three checks: the .ini files in the tree
 * must be detected as UTF-8 by EncodingType, a default.css somewhere in the tree must name images
 * that exist, and CheckLostIni. Errors inside the checks and the file searches are shown in a
 * MessageBox and become false, while CopyDir passes its exceptions on to the caller. No state is
 * shared between calls; each method works only from its arguments.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
namespace BiSkinTool
{
    class FileValidCheck
    {
        /// <summary>
        /// The &amp;&amp; short-circuits, so a failed encoding check skips the default.css scan and
        /// its file searches.
        /// </summary>
        public static bool CheckFileValid(string path1)
        {
            return FileValidCheck.CheckAllFileType(path1) && FileValidCheck.CheckCss(path1) && FileValidCheck.CheckLostIni(path1);
        }
        /// <summary>
        /// Works depth-first: every subfolder is checked before this folder's own files, and the
        /// first failure ends the whole walk.
        /// </summary>
        public static bool CheckAllFileType(string path)
        {
            DirectoryInfo theFolder = new DirectoryInfo(path);
            bool flag = true;
            try
            {
                foreach (DirectoryInfo nextFolder in theFolder.GetDirectories())
                {
                    flag = (flag && FileValidCheck.CheckAllFileType(theFolder + "\\" + nextFolder));
                    if (!flag)
                    {
                        return flag;
                    }
                }
                // Only .ini files are checked, and each must be detected as UTF-8. Any exception
                // is shown to the user and the folder counts as invalid.
                foreach (FileInfo nextFile in theFolder.GetFiles("*.ini"))
                {
                    string src = theFolder + "\\" + nextFile;
                    if (src.Substring(src.LastIndexOf(".")) != ".png")
                    {
                        // Only the runtime type name of the detected encoding is compared, so any
                        // other encoding type, such as ASCII or Unicode, makes the folder invalid.
                        string fileType = EncodingType.GetType(src).ToString();
                        if (fileType != "System.Text.UTF8Encoding")
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if any folder in the tree holds a default.css whose image entries all
        /// resolve. Subfolders are searched before the folder's own files.
        /// </summary>
        public static bool CheckCss(string path)
        {
            DirectoryInfo thefolder = new DirectoryInfo(path);
            try
            {
                foreach (DirectoryInfo nextfolder in thefolder.GetDirectories())
                {
                    // A false result from one subfolder does not stop the search; the loop moves
                    // on to the next subfolder and finally to this folder's files.
                    if (FileValidCheck.CheckCss(thefolder + "\\" + nextfolder))
                    {
                        return true;
                    }
                }
                string folder;
                foreach (FileInfo nextfile in thefolder.GetFiles("*.*"))
                {
                    // The comparison is exact and case-sensitive, so a file named Default.css is
                    // not found.
                    if (nextfile.ToString() == "default.css")
                    {
                        folder = thefolder + "\\" + nextfile;
                        // The folder holding default.css becomes the root for the image search, so
                        // the images may sit in it or in any of its subfolders.
                        return FileValidCheck.CheckCssPics(folder, thefolder.ToString());
                    }
                }
                return false;
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
                return false;
            }
        }

        public static bool CheckCssPics(string fname, string folder)
        {
            FileInfo f = new FileInfo(fname);
            // An empty file fails before any reader is opened.
            if (f.Length == 0L)
            {
                return false;
            }
            StreamReader sr = new StreamReader(fname);
            string line = "";
            try
            {
                while ((line = sr.ReadLine()) != null)
                {
                    // Lines of eight characters or fewer are skipped. Longer lines are checked for
                    // a seven-character NM_IMG= or HL_IMG= prefix.
                    if (line.Length > 8)
                    {
                        if (!(line == ""))
                        {
                            string part1;
                            string part2;
                            if (line.Substring(0, 7).Equals("NM_IMG=") || line.Substring(0, 7).Equals("HL_IMG="))
                            {
                                // The name is the text between the last '=' and the last ','. For
                                // example, "NM_IMG=button,3" gives "button", so both button.png
                                // and button.til must exist. If there is no comma after the '=',
                                // the length is negative, Substring throws, and the catch reports
                                // the error and returns false.
                                part1 = line.Substring(line.LastIndexOf("=") + 1, line.LastIndexOf(",") - line.LastIndexOf("=") - 1) + ".png";
                                part2 = line.Substring(line.LastIndexOf("=") + 1, line.LastIndexOf(",") - line.LastIndexOf("=") - 1) + ".til";
                                if (!FileValidCheck.FindFile(part1, folder) || !FileValidCheck.FindFile(part2, folder))
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
                return false;
            }
            finally
            {
                // Runs on every exit from the try, including the early false when an image is
                // missing.
                sr.Close();
            }
        }

        public static bool CheckLostIni(string path)
        {
            return true;
        }
        /// <summary>
        /// Searches the subfolders depth-first before this folder's own files. An error is shown to
        /// the user, and the search then continues as if the file were not found.
        /// </summary>
        public static bool FindFile(string srcfile, string dir)
        {
            DirectoryInfo theFolder = new DirectoryInfo(dir);
            try
            {
                foreach (DirectoryInfo nextFolder in theFolder.GetDirectories())
                {
                    // The subfolder path is built with a trailing backslash, so paths handed down
                    // the recursion end in a separator.
                    if (FileValidCheck.FindFile(srcfile, string.Concat(new object[]
                    {
                        theFolder,
                        "\\",
                        nextFolder,
                        "\\"
                    })))
                    {
                        return true;
                    }
                }
                foreach (FileInfo nextFile in theFolder.GetFiles("*.* "))
                {
                    // Matches the exact, case-sensitive name, extension included.
                    if (nextFile != null && nextFile.ToString() == srcfile)
                    {
                        return true;
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
            return false;
        }
        /// <summary>
        /// Unlike FindFile, this only looks at the given folder and does not descend into
        /// subfolders.
        /// </summary>
        public static bool FileNameCheck(string srcfile, string dir)
        {
            DirectoryInfo theFolder = new DirectoryInfo(dir);
            try
            {
                foreach (FileInfo nextFile in theFolder.GetFiles("*.* "))
                {
                    if (nextFile.ToString() == srcfile)
                    {
                        return true;
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message);
            }
            return false;
        }
        //复制文件夹（文件及子文件夹） 
        public static void CopyDir(string srcPath, string aimPath)
        {
            // A null source or target silently does nothing.
            if (srcPath != null && aimPath != null) //源文件夹和目标文件夹都不能为空 
            {
                try
                {
                    // 检查目标目录是否以目录分割字符结束如果不是则添加 
                    if (aimPath[aimPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                    {
                        aimPath += System.IO.Path.DirectorySeparatorChar;
                    }
                    // 判断目标目录是否存在如果不存在则新建 
                    if (!System.IO.Directory.Exists(aimPath))
                    {
                        System.IO.Directory.CreateDirectory(aimPath);
                    }
                    // 得到源目录的文件列表，该里面是包含文件以及目录路径的一个数组 
                    string[] fileList = System.IO.Directory.GetFileSystemEntries(srcPath);
                    //遍历所有的文件和目录 
                    foreach (string file in fileList)
                    {
                        //先当作目录处理如果存在这个目录就递归Copy该目录下面的文件 
                        if (System.IO.Directory.Exists(file))
                        {
                            // Subfolders are copied recursively. The recursive call adds the
                            // trailing separator to the new target path and creates that folder if
                            // it does not exist.
                            FileValidCheck.CopyDir(file, aimPath + System.IO.Path.GetFileName(file));
                        }

                        //否则直接Copy文件 
                        else
                        {
                            // Overwrite is set to true, so files that already exist in the target
                            // are replaced.
                            System.IO.File.Copy(file, aimPath + System.IO.Path.GetFileName(file), true);
                        }
                    }
                }
                catch (Exception ee)
                {
                    // Every failure reaches the caller, including an empty aimPath, which makes
                    // the index read above throw.
                    throw ee;
                }
            }
        }
        public static void DeleteFiles(string dir)
        {
            DirectoryInfo tempdirectory = new DirectoryInfo(dir);
            // A folder that is already empty returns here, so that folder itself is left in place.
            if (tempdirectory.GetDirectories().Length == 0 && tempdirectory.GetFiles().Length == 0)
            {
                return;
            }
            // Subfolders and files are removed first, because the directory must be empty before
            // the non-recursive Delete below. An empty subfolder is left by the call, so it is
            // deleted here.
            foreach (DirectoryInfo subdirectory in tempdirectory.GetDirectories())
            {
                FileValidCheck.DeleteFiles(subdirectory.FullName);
                if (Directory.Exists(subdirectory.FullName))
                {
                    subdirectory.Delete();
                }
            }
            foreach (FileInfo file in tempdirectory.GetFiles())
            {
                file.Delete();
            }
            // This Delete is non-recursive and succeeds only because the loops above have emptied
            // the folder.
            tempdirectory.Delete();
        }
        /// <summary>
        /// Clears and removes every subfolder but keeps the files directly in dir and dir itself.
        /// </summary>
        public static void ReleaseFiles(string dir)
        {
            DirectoryInfo tempdirectory = new DirectoryInfo(dir);
            if (tempdirectory.GetDirectories().Length == 0 && tempdirectory.GetFiles().Length == 0)
            {
                return;
            }
            foreach (DirectoryInfo subdirectory in tempdirectory.GetDirectories())
            {
                FileValidCheck.DeleteFiles(subdirectory.FullName);
                if (Directory.Exists(subdirectory.FullName))
                {
                    subdirectory.Delete();
                }
            }
        }
        public static System.Drawing.Image GetPanelImg(Panel pnl)
        {
            int width;
            int height;
            // Picks the image size from the scroll state. With both bars visible, the scroll
            // maxima are used. With only the vertical bar, the width is the panel width minus the
            // bar width and the height is the vertical maximum. With only the horizontal bar, the
            // width is the horizontal maximum and the height is the panel height minus the bar
            // height. With neither, the panel's own size is used.
            if (pnl.VerticalScroll.Visible && pnl.HorizontalScroll.Visible)
            {
                width = pnl.HorizontalScroll.Maximum;
                height = pnl.VerticalScroll.Maximum;
            }
            else
            {
                if (pnl.VerticalScroll.Visible && !pnl.HorizontalScroll.Visible)
                {
                    width = pnl.Width - SystemInformation.VerticalScrollBarWidth;
                    height = pnl.VerticalScroll.Maximum;
                }
                else
                {
                    if (!pnl.VerticalScroll.Visible && pnl.HorizontalScroll.Visible)
                    {
                        width = pnl.HorizontalScroll.Maximum;
                        height = pnl.Height - SystemInformation.HorizontalScrollBarHeight;
                    }
                    else
                    {
                        width = pnl.Width;
                        height = pnl.Height;
                    }
                }
            }
            System.Drawing.Image bitmap = new System.Drawing.Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            // The panel's own painting is not captured. Its background is filled with BackColor,
            // and only the child controls are drawn on top.
            g.Clear(pnl.BackColor);
            System.Drawing.Bitmap bmp;
            foreach (Control item in pnl.Controls)
            {
                // Each child is rendered into a temporary bitmap of its own size and drawn at its
                // Location. The temporary bitmap is disposed each time round the loop. The
                // returned image belongs to the caller.
                bmp = new System.Drawing.Bitmap(item.Width, item.Height);
                item.DrawToBitmap(bmp, new Rectangle(new Point(0, 0), item.Size));
                g.DrawImage(bmp, item.Location);
                bmp.Dispose();
            }
            g.Dispose();
            return bitmap;
        }
        public static byte[] ResizeImageFile(byte[] imageFile, int targetSizeW, int targetSizeH)
        {
            // This decode is used only for its width and height; a second decode below does the
            // drawing.
            System.Drawing.Image original = System.Drawing.Image.FromStream(new MemoryStream(imageFile));
            int targetHei;
            int targetWid = targetSizeW;
            // Fits the image inside the target box while keeping the aspect ratio. For example,
            // 800x600 into 400x400 gives a height of 600*(400/800)=300, so the result is 400x300.
            // For 600x800 the height would be 533, which is over 400, so the height becomes 400
            // and the width becomes 600*(400/800)=300.
            targetHei = (int)(original.Height * (targetSizeW / ((float)original.Width)));
            if (targetHei > targetSizeH)
            {
                targetHei = targetSizeH;
                targetWid = (int)(original.Width * (targetSizeH / ((float)original.Height)));
            }
            // The image is re-encoded only when the original is larger than the target in either
            // dimension. Otherwise the input bytes are returned unchanged.
            if (targetSizeW < original.Width || targetSizeH < original.Height)
            {
                System.Drawing.Image imgSource = System.Drawing.Image.FromStream(new MemoryStream(imageFile));
                // The output is always a 24-bit RGB JPEG at 72 dpi, so any transparency in the
                // source is lost.
                Bitmap bitmap = new Bitmap(targetWid, targetHei, PixelFormat.Format24bppRgb);
                bitmap.SetResolution(72, 72);
                Graphics g = Graphics.FromImage(bitmap);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(imgSource, new Rectangle(0, 0, targetWid, targetHei), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, ImageFormat.Jpeg);
                original.Dispose();
                imgSource.Dispose();
                bitmap.Dispose();
                g.Dispose();
                return ms.ToArray();
            }
            original.Dispose();
            return imageFile;
        }
    }
}
