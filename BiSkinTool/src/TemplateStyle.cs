/*
 * Manages a template stylesheet and the image files it points to in a template folder under the
 * application's base directory. LoadStyle parses the css into a style list plus slice and image
 * dictionaries, then passes them to the keyboard control's css through the proxy. Each AddTemplate
 * overload saves the image as a PNG under the next free numbered name, provides a matching .til
 * slice file, and appends numbered STYLE sections to the css. removeTemplate drops a style from
 * the list, deletes its PNG and .til once no remaining style references them, and rewrites the
 * whole css from the list. Both add and remove read the style list, so LoadStyle must run first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;

namespace BiSkinTool
{
    class TemplateStyle
    {
        public static string TAG = "TemplateStyle";

        /// <summary>
        /// Styles in css order; the last entry's number decides the next STYLE number, so the list
        /// must stay sorted by that number.
        /// </summary>
        private List<BiCssStyle> _cssStyleList;
        public List<BiCssStyle> CssStyleList
        {
            get { return _cssStyleList; }
            set { _cssStyleList = value; }
        }

        /// <summary>
        /// Gives access to the keyboard control whose css receives the loaded template resources.
        /// </summary>
        private BiIniOPProxy _proxy;

        /// <summary>
        /// Slice lists and images keyed by name, both filled by LoadStyle.
        /// </summary>
        private Dictionary<string, List<BiImgSlice>> _dictImgSlices;
        private Dictionary<string, Image> _dictImages;
        public Dictionary<string, List<BiImgSlice>> DictImgSlices
        {
            get { return _dictImgSlices; }
            set { _dictImgSlices = value; }
        }
        public Dictionary<string, Image> DictImages
        {
            get { return _dictImages; }
            set { _dictImages = value; }
        }

        private string _templateCss;
        private string _templateDir;

        /// <summary>
        /// Key written before the image reference in a new style section; GetStyleContent
        /// overwrites it on every call.
        /// </summary>
        private string _imgStr;

        public TemplateStyle()
        {
        }
        /// <summary>
        /// Both fields are needed by every other instance member, so the parameterless constructor
        /// only suits code that never calls them.
        /// </summary>
        public TemplateStyle(string css, BiIniOPProxy proxy)
        {
            _templateCss = css;
            _proxy = proxy;
            _templateDir = AppDomain.CurrentDomain.BaseDirectory + BiConst.Template;

            // Compares the part from the last backslash onward, so css must contain a backslash;
            // without one LastIndexOf gives -1 and Substring throws.
            if (_templateCss.Substring(_templateCss.LastIndexOf(@"\")) == @"\btnClick.css")
            {
                _imgStr = "HL_IMG=";
            }
            else
            {
                _imgStr = "NM_IMG=";
            }
        }

        /// <summary>
        /// Scans .til files whose names start with prefix, parses the text between prefix and the
        /// last dot as an integer, and returns prefix plus one more than the highest number found.
        /// With bg0.til and bg3.til it returns bg4; with no match it returns bg0.
        /// </summary>
        public static String getNewImageName(String dir, string prefix)
        {
            DirectoryInfo TheFolder = new DirectoryInfo(dir);
            FileInfo[] TheFolderFiles = TheFolder.GetFiles("*.til");

            int maxImgIndex = -1;

            foreach (FileInfo NextFile in TheFolderFiles)
            {
                string fileNameExt = NextFile.Name;
                if (fileNameExt.StartsWith(prefix))
                {
                    Log.d(fileNameExt);

                    // For bg12.til with prefix bg, the start is 2 and the length is 4 - 2 = 2,
                    // giving "12".
                    string fileName = fileNameExt.Substring(prefix.Length, fileNameExt.LastIndexOf('.') - prefix.Length);

                    Log.d(fileName);
                    // A non-numeric remainder such as bgA.til makes int.Parse throw; the file is
                    // logged and skipped instead of stopping the scan.
                    try
                    {
                        int curImgIndex = int.Parse(fileName);
                        if (curImgIndex > maxImgIndex)
                        {
                            maxImgIndex = curImgIndex;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.d(TemplateStyle.TAG, ex.Message);
                        BiUtil.handleException(ex);
                    }
                }
            }

            return prefix + (maxImgIndex + 1);
        }

        /// <summary>
        /// Saves the image, copies the given .til beside it, then loads that copy only to count its
        /// slices, writing one style per slice.
        /// </summary>
        public void AddTemplate(Image image, string til, string prefix)
        {
            string fileName = getNewImageName(_templateDir, prefix);
            Log.d(fileName);

            //将图片保存到res/template目录下面
            using (FileStream fs = new FileStream(_templateDir + @"\" + fileName + ".png", FileMode.Create))
            {
                image.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
            }

            //copy til文件到res/template目录下面
            string tilPath = _templateDir + @"\" + fileName + ".til";
            // The name came from a scan of .til files, so the target should not exist yet;
            // File.Copy throws if it does.
            File.Copy(til, tilPath);

            int useAlpha;
            string slicesName;
            List<BiImgSlice> imgSlices = BiImgSlice.LoadSlices(tilPath, false, out useAlpha, out slicesName, out image);

            //将style信息写入css
            using (StreamWriter cssWriter = new StreamWriter(this._templateCss, true, System.Text.Encoding.UTF8))
            {
                // Numbering continues from the last loaded style. If the last is STYLE7 and the
                // .til has three slices, STYLE8, STYLE9 and STYLE10 are appended with slice
                // indices 1, 2 and 3.
                int newStyleIndex = GetCurrentStyleIndex();
                int sliceIndex=1;
                foreach (BiImgSlice slice in imgSlices)
                {
                    string content = "STYLE" + newStyleIndex;
                    string newContent = GetStyleContent(content, fileName, sliceIndex);
                    cssWriter.WriteLine(newContent);

                    newStyleIndex++;
                    sliceIndex += 1;
                }
            }
        }


        /// <summary>
        /// Writes its own single-tile .til instead of copying one, then appends exactly one style.
        /// </summary>
        public void AddTemplate(Image image, Rectangle innerRec, string prefix)
        {
            string fileName = getNewImageName(_templateDir, prefix);
            Log.d(fileName);

            //将图片保存到res/template目录下面
            using (FileStream fs = new FileStream(_templateDir + @"\" + fileName + ".png", FileMode.Create))
            {
                image.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
            }

            Rectangle rec = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
            // An all-zero rectangle means no inner area was given, so the whole image is used as
            // the inner rect.
            if (innerRec != new Rectangle(0, 0, 0, 0))
            {
                rec = innerRec;
            }

            string imgTilPath = _templateDir + @"\" + fileName + ".til";

            using (StreamWriter sw = new StreamWriter(
                new System.IO.FileStream(imgTilPath, FileMode.Create), System.Text.Encoding.UTF8))
            {
                sw.NewLine = "\r\n";
                sw.WriteLine("[GLOBAL]");
                sw.WriteLine("USE_ALPHA={0}", 1);
                sw.WriteLine("TILE_NUM={0}", 1);
                sw.WriteLine();
                sw.WriteLine("[IMG{0}]", 1);
                sw.WriteLine("SOURCE_RECT={0},{1},{2},{3}", 0, 0, image.Width, image.Height);
                // Foreground styles get only the source rect; every other css also gets the inner
                // rect and a scale line.
                if (_templateCss.Contains(TemplateCss.btnFore))
                {

                }
                else
                {
                    sw.WriteLine("INNER_RECT={0},{1},{2},{3}", rec.X, rec.Y, rec.Width, rec.Height);
                    sw.WriteLine("SCALE={0},{1},{2},{3},{4}", 1, 1, 1, 1, 1);
                }
            }
            // Clears only the local reference; the caller's image is not disposed.
            image = null;

            //将style信息写入css
            string content = GetCurrentStyleName();

            using (StreamWriter cssWriter = new StreamWriter(this._templateCss, true, System.Text.Encoding.UTF8))
            {

                string newContent = GetStyleContent(content, fileName, 1);
                cssWriter.WriteLine(newContent);
            }
        }

        string GetCurrentStyleName()
        {
            string content = "STYLE" + GetCurrentStyleIndex();
            return content;
        }

        /// <summary>
        /// Reads the digits after the five-character STYLE prefix of the last list entry and adds
        /// one; an empty list gives 1. A name not in STYLEn form makes int.Parse throw.
        /// </summary>
        int GetCurrentStyleIndex()
        {
            int newStyleIndex = 1;
            if (_cssStyleList.Count != 0)
            {
                int maxIndex = _cssStyleList.Count - 1;

                newStyleIndex = (int.Parse(_cssStyleList[maxIndex].styleName.Substring(5)) + 1);
            }
            return newStyleIndex;
        }

        /// <summary>
        /// Builds one section, for example "[STYLE8]\r\nFROM_USER=1\r\nNM_IMG=bg4,1\r\n". A click
        /// css uses HL_IMG instead, and a foreground css gets both NM_IMG and HL_IMG lines.
        /// </summary>
        string GetStyleContent(string styleName, string imgName, int imgIndex)
        {
            string content = "[" + styleName + "]\r\n";
            content += "FROM_USER=" + 1 + "\r\n";
            if (_templateCss.Contains(TemplateCss.btnClick))
            {
                _imgStr = "HL_IMG=";
            }
            else
            {
                _imgStr = "NM_IMG=";
            }
            content += _imgStr + imgName + "," + imgIndex + "\r\n";
            if (_templateCss.Contains(TemplateCss.btnFore))
            {
                content += "HL_IMG=" + imgName + "," + imgIndex + "\r\n";
            }

            return content;
        }

        /// <summary>
        /// The file key is the normal image reference, or the highlight reference when there is no
        /// normal one.
        /// </summary>
        public void removeTemplate(BiCssStyle style)
        {
            //查看css中其他style是否引用该文件，如果没有则删除文件
            string key = "";
            if (style.refSliceNameNormal != null)
            {
                key = (style.refSliceNameNormal);
            }
            else
            {
                key = (style.refSliceNameHighLight);
            }

            // Removes only the first style with a matching name.
            for (int i = 0; i < _cssStyleList.Count; i++)
            {
                if (style.styleName == _cssStyleList[i].styleName)
                {
                    _cssStyleList.RemoveAt(i);
                    break;
                }
            }

            // Checked after the removal, so the removed style's own reference does not keep the
            // files alive.
            if (!tilUsed(key))
            {
                //remove png file
                var path = _templateDir + @"\" + key + ".png";
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                //remove til file
                var pathtil = _templateDir + @"\" + key + ".til";
                if (File.Exists(pathtil))
                {
                    File.Delete(pathtil);
                }
            }


            //写入css
            using (StreamWriter cssWriter = new StreamWriter(this._templateCss, false, System.Text.Encoding.UTF8))
            {
                //写入模板style
                cssWriter.WriteLine("[GLOBAL]\r\n");
                // The css is rebuilt from the list in order, so STYLE_NUM always equals the number
                // of sections written after it.
                cssWriter.WriteLine("STYLE_NUM=" + _cssStyleList.Count + "\r\n");

                foreach (BiCssStyle s in _cssStyleList)
                {
                    string content = "[" + s.styleName + "]\r\n";

                    if (s.fromUser)
                    {
                        content += "FROM_USER=" + 1 + "\r\n";
                    }

                    if (s.refSliceNameNormal != null)
                    {
                        // The part of the slice name after its first three characters becomes the
                        // index after the comma, the same position where GetStyleContent writes
                        // the slice index.
                        content += "NM_IMG=" + s.refSliceNameNormal + "," + s.sliceNormal.name.Substring(3) + "\r\n";
                    }
                    if (s.refSliceNameHighLight != null)
                    {
                        content += "HL_IMG=" + s.refSliceNameHighLight + "," + s.sliceHighLight.name.Substring(3) + "\r\n";
                    }
                    cssWriter.WriteLine(content);
                }

                cssWriter.Close();
            }
        }

        /// <summary>
        /// True when any remaining style names imgName as its normal or highlight image.
        /// </summary>
        private bool tilUsed(string imgName)
        {
            bool used = false;
            foreach (BiCssStyle s in _cssStyleList)
            {
                if ((s.refSliceNameNormal != null && s.refSliceNameNormal == imgName) || (s.refSliceNameHighLight != null && s.refSliceNameHighLight == imgName))
                {
                    used = true;
                    break;
                }
            }
            return used;
        }

        /// <summary>
        /// Replaces the list and both dictionaries with what is in the css file, then pushes them
        /// to the keyboard control.
        /// </summary>
        public void LoadStyle()
        {
            BiCssStyle.LoadStyles(_templateCss, true, out _cssStyleList, out _dictImgSlices, out _dictImages);
            UpdateStyleRes();
        }


        /// <summary>
        /// Does nothing while the keyboard control has no css; otherwise it loads the template
        /// resources before merging them, in that order.
        /// </summary>
        public void UpdateStyleRes()
        {
            if (_proxy.BiKeyboardControl.BiCss != null)
            {
                _proxy.BiKeyboardControl.BiCss.LoadTemplateRes(_dictImgSlices, _dictImages);
                _proxy.BiKeyboardControl.BiCss.MergeTemplateRes();
            }
        }
    }

}
