/*
 * Reads a text slice description into a list of named image slices, each with a source rectangle,
 * an inner rectangle and optional scale flags, and can also load the PNG that sits beside it.
 * LoadSlices walks the file line by line. A bracketed header starts a new slice and the key lines
 * after it fill that slice in, while a [GLOBAL] header instead supplies the USE_ALPHA value
 * returned through an out parameter. Slices are returned in file order, and any failure shows a
 * message box and ends the process, so callers never receive an exception or a null list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BiSkinTool
{
    [Serializable]
    public class BiImgSlice
    {
        public string name;		//块名
        public Rectangle srcRect;	//块矩形区域
        public Rectangle innerRect;	//块内部矩形(不进行改变的区域)
        /// <summary>
        /// Five flags from a SCALE line, each true when its value is nonzero; stays null when the
        /// slice has no usable SCALE line.
        /// </summary>
        public bool[] scales = null;
        public BiImgSlice()
        {

        }

        public BiImgSlice(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// 载入.til文件和对应的.png文件
        /// </summary>
        /// <param name="path">.til文件路径</param>
        /// <param name="getImage">是否要求同时载入图像</param>
        /// <param name="useAlpha">是否载入了Alpha通道</param>
        /// <param name="slicesName">皮肤名(不带身份扩展名)</param>
        /// <param name="img">皮肤图像</param>
        /// <returns></returns>
        static public List<BiImgSlice> LoadSlices(string path, bool getImage, out int useAlpha, out string slicesName, out Image img)
        {
            List<BiImgSlice> blocks = null;
            useAlpha = 0;
            slicesName = null;
            img = null;

            try
            {
                // Takes the file name after the last backslash and drops the extension, e.g.
                // "C:\skins\button.til" gives "button". Without a '.', Substring throws and the
                // catch below ends the program.
                slicesName = path.Substring(path.LastIndexOf('\\') + 1);
                slicesName = slicesName.Substring(0, slicesName.LastIndexOf('.'));

                img = null;
                using (StreamReader reader = new StreamReader(path, true))
                {
                    // Once the file opens, useAlpha is -1 unless a [GLOBAL] section supplies a
                    // USE_ALPHA value.
                    useAlpha = -1;

                    string str = null;
                    BiImgSlice slice = null;
                    // A slice is added to the list only when the next non-GLOBAL header appears or
                    // the file ends, so every key line updates the most recent slice; lines before
                    // the first header are ignored because slice is still null.
                    while (reader.EndOfStream == false)
                    {
                        str = reader.ReadLine();
                        if (str != null && str.StartsWith("[") && str.EndsWith("]"))
                        {//如果是块块头部
                            if (str == "[GLOBAL]")
                            {
                                str = reader.ReadLine();
                                // Skips forward to the first USE_ALPHA= line; anything read here,
                                // including another header, is not parsed again, so USE_ALPHA must
                                // come before the next section.
                                while ((str == null || str == "" || str.StartsWith("USE_ALPHA=") == false) && reader.EndOfStream == false)
                                {
                                    str = reader.ReadLine();
                                }
                                if (str != null && str.StartsWith("USE_ALPHA="))
                                {
                                    useAlpha = Int32.Parse(str.Substring("USE_ALPHA=".Length));
                                }
                            }
                            else
                            {
                                if (blocks == null)
                                    blocks = new List<BiImgSlice>();
                                if (slice != null)//当前块块还存在就保存
                                    blocks.Add(slice);

                                slice = new BiImgSlice();
                                // Strips the brackets, e.g. "[Button]" names the slice "Button".
                                slice.name = str.Substring(1, str.Length - 2);

                            }
                        }
                        else if (str != null && str != "" && slice != null)
                        {
                            string[] strs = null;
                            int getType = 0;
                            if (str.StartsWith("SOURCE_RECT="))
                            {
                                // Split treats both comma and space as separators, so "0,0,16,16"
                                // gives four values, but "0, 0, 16, 16" puts empty entries between
                                // them that Int32.Parse rejects, sending control to the catch.
                                strs = str.Substring("SOURCE_RECT=".Length).Split(", ".ToCharArray());
                                getType = 1;
                            }
                            else if (str.StartsWith("INNER_RECT="))
                            {
                                strs = str.Substring("INNER_RECT=".Length).Split(", ".ToCharArray());
                                getType = 2;
                            }
                            else if (str.StartsWith("SCALE="))
                            {
                                strs = str.Substring("SCALE=".Length).Split(", ".ToCharArray());
                                getType = 3;
                            }

                            // Unrecognised keys leave getType at 0 and are ignored; a rectangle
                            // line with fewer than four values is skipped without changing the
                            // slice.
                            if (getType == 1 || getType == 2)
                            {
                                if (strs.Length >= 4)
                                {
                                    Rectangle rect = new Rectangle();
                                    //x, y, width, height
                                    rect.X = Int32.Parse(strs[0]);
                                    rect.Y = Int32.Parse(strs[1]);
                                    rect.Width = Int32.Parse(strs[2]);
                                    rect.Height = Int32.Parse(strs[3]);
                                    if (getType == 1)
                                        slice.srcRect = rect;
                                    else
                                        slice.innerRect = rect;
                                }
                            }
                            else if (getType == 3 && strs.Length >= 5)
                            {//设置是否缩放
                                bool[] scales = new bool[5];
                                for (int i = 0; i < 5; i++)
                                {
                                    scales[i] = Int32.Parse(strs[i]) == 0 ? false : true;
                                }
                                slice.scales = scales;
                            }
                        }
                    }
                    reader.Close();

                    if (blocks == null)
                        blocks = new List<BiImgSlice>();
                    if (slice != null)
                        blocks.Add(slice);

                    // The image is loaded only when asked for and at least one slice exists; its
                    // path is the .til directory plus the slice name, e.g. C:\skins\button.til
                    // loads C:\skins\button.png.
                    if (blocks.Count > 0)
                    {
                        if (getImage)
                        {
                            string imgPath = path.Substring(0, path.LastIndexOf('\\') + 1) + slicesName + ".png";
                            // FileShare.ReadWrite lets the PNG be read even while another program
                            // has it open for writing.
                            FileStream fs = new FileStream(imgPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                            // A copy, because an image read from a stream needs that stream open.
                            using (Image loaded = Image.FromStream(fs))
                            {
                                img = new Bitmap(loaded);
                            }
                            fs.Close();
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // After the message the whole process exits, so the return below is reached only
                // when loading succeeded.
                MessageBox.Show(err.Message + "\n点击确定后程序将退出!");
                Environment.Exit(0);
            }

            return blocks;
        }
    }
}
