/*
 * Loads one default.css into its styles, picture slices and images. It also keeps a list of style
 * id to "id:name" entries for the settings grids. Template pictures registered through
 * LoadTemplateRes go into static dictionaries shared by all instances. They are merged into an
 * instance's own slices and images on construction and again whenever MergeTemplateRes is called.
 * AddStyle appends numbered copies of styles. Save writes the css text and, beside it, a png and a
 * .til file for each template picture the styles use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace BiSkinTool
{
    /// <summary>
    /// One screen's default.css: its styles, slices and pictures, and the style list ("3" ->
    /// "3:STYLE3") that the screen's settings files show style values through.
    /// </summary>
    public class BiCss
    {
        // Template pictures loaded so far; every screen's css draws with them too.
        private static Dictionary<string, List<BiImgSlice>> s_templateSlices = new Dictionary<string, List<BiImgSlice>>();
        /// <summary>
        /// Uses the same keys as s_templateSlices, since LoadTemplateRes fills both together and
        /// MergeTemplateRes looks a slice's key up here.
        /// </summary>
        private static Dictionary<string, Image> s_templateImages = new Dictionary<string, Image>();

        private string _path;
        private List<BiCssStyle> _styles;
        private Dictionary<string, List<BiImgSlice>> _slices;
        private Dictionary<string, Image> _images;
        /// <summary>
        /// Keys are style ids (the style's ToString), and values are the "id:name" text.
        /// </summary>
        private Dictionary<string, string> _styleList = new Dictionary<string, string>();

        public BiCss(string path)
        {
            _path = path;
            BiCssStyle.LoadStyles(path, true, out _styles, out _slices, out _images);
            foreach (BiCssStyle style in _styles)
            {
                _styleList[style.ToString()] = StyleText(style);
            }
            // Merging on construction lets templates registered earlier also draw in a screen
            // opened later.
            MergeTemplateRes();
        }

        public Dictionary<string, string> StyleList
        {
            get { return _styleList; }
        }

        public List<BiCssStyle> GetCssStyle()
        {
            return _styles;
        }

        public Dictionary<string, List<BiImgSlice>> GetSlice()
        {
            return _slices;
        }

        public Dictionary<string, Image> GetImage()
        {
            return _images;
        }

        public BiCssStyle FindStyle(string id)
        {
            return FindStyle(_styles, id);
        }

        /// <summary>
        /// Finds the first style whose id string matches, or returns null when none does.
        /// </summary>
        public static BiCssStyle FindStyle(List<BiCssStyle> styles, string id)
        {
            foreach (BiCssStyle style in styles)
            {
                if (style.ToString() == id)
                {
                    return style;
                }
            }
            return null;
        }

        private static string StyleText(BiCssStyle style)
        {
            return style.ToString() + ":" + style.styleName;
        }

        public void LoadTemplateRes(Dictionary<string, List<BiImgSlice>> slices, Dictionary<string, Image> images)
        {
            // Every slice key must also exist in images, or the lookup throws. A name registered
            // again replaces the earlier entry.
            foreach (KeyValuePair<string, List<BiImgSlice>> pair in slices)
            {
                s_templateSlices[pair.Key] = pair.Value;
                s_templateImages[pair.Key] = images[pair.Key];
            }
        }

        public void MergeTemplateRes()
        {
            foreach (KeyValuePair<string, List<BiImgSlice>> pair in s_templateSlices)
            {
                // A template entry overwrites a local slice or image of the same name.
                _slices[pair.Key] = pair.Value;
                _images[pair.Key] = s_templateImages[pair.Key];
            }
        }

        /// <summary>
        /// Adds a copy of the style under the next free STYLEn name and returns its id n.
        /// </summary>
        public string AddStyle(BiCssStyle template)
        {
            int max = 0;
            foreach (BiCssStyle s in _styles)
            {
                // Every existing id must parse as an integer. Example: ids 1, 2 and 5 give the
                // name STYLE6, and an empty list gives STYLE1.
                max = Math.Max(max, int.Parse(s.ToString()));
            }
            // A clone is added, so the template object stays unchanged and can be applied again.
            BiCssStyle style = (BiCssStyle)template.Clone();
            style.styleName = "STYLE" + (max + 1);
            style.fromUser = false;
            _styles.Add(style);
            _styleList[style.ToString()] = StyleText(style);
            return style.ToString();
        }

        /// <summary>
        /// The names of the pictures that the styles use, each once.
        /// </summary>
        public List<string> PictureNames()
        {
            List<string> names = new List<string>();
            foreach (BiCssStyle s in _styles)
            {
                // Both the normal and highlight names are collected, skipping nulls and keeping
                // the order of first appearance.
                foreach (string name in new string[] { s.refSliceNameNormal, s.refSliceNameHighLight })
                {
                    if (name != null && !names.Contains(name))
                    {
                        names.Add(name);
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// Writes the css back and, beside it, the template pictures that its styles name, from
        /// the pictures and slices held here (a template removed from the tool box stays drawn).
        /// </summary>
        public void Save()
        {
            // Keeps the trailing backslash. A path without any backslash yields an empty
            // directory.
            string dir = _path.Substring(0, _path.LastIndexOf('\\') + 1);
            StringBuilder text = new StringBuilder("[GLOBAL]\r\nSTYLE_NUM=" + _styles.Count + "\r\n\r\n");
            foreach (BiCssStyle style in _styles)
            {
                text.Append(style.GetStr()).Append("\r\n");
            }
            // UTF8Encoding(false) writes the file without a byte order mark.
            File.WriteAllText(_path, text.ToString(), new UTF8Encoding(false));
            foreach (string name in PictureNames())
            {
                // Only template-prefixed names with a held image are written. Other pictures in
                // the folder are left as they are.
                if (!name.StartsWith(TemplateFilePrefix.prefix) || !_images.ContainsKey(name))
                {
                    continue;
                }
                // Drawing into a new Bitmap gives a separate copy, which is saved and then
                // disposed without touching the held image.
                using (Bitmap image = new Bitmap(_images[name]))
                {
                    using (FileStream fs = new FileStream(dir + name + ".png", FileMode.Create))
                    {
                        image.Save(fs, ImageFormat.Png);
                    }
                }
                StringBuilder til = new StringBuilder("[GLOBAL]\r\nUSE_ALPHA=1\r\nTILE_NUM=" + _slices[name].Count + "\r\n");
                foreach (BiImgSlice slice in _slices[name])
                {
                    til.Append("\r\n[" + slice.name + "]\r\n").Append(RectLine("SOURCE_RECT", slice.srcRect)).Append(RectLine("INNER_RECT", slice.innerRect));
                    if (slice.scales != null)
                    {
                        til.Append("SCALE=");
                        for (int i = 0; i < slice.scales.Length; i++)
                        {
                            // Example: scales {true, false, true} produce "SCALE=1,0,1" followed
                            // by a line break.
                            til.Append(slice.scales[i] ? "1" : "0").Append(i < slice.scales.Length - 1 ? "," : "\r\n");
                        }
                    }
                }
                File.WriteAllText(dir + name + ".til", til.ToString(), new UTF8Encoding(false));
            }
        }

        private static string RectLine(string key, Rectangle r)
        {
            // Writes width and height, not right and bottom.
            return key + "=" + r.X + "," + r.Y + "," + r.Width + "," + r.Height + "\r\n";
        }
    }
}
