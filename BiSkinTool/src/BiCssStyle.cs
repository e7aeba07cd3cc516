/*
 * Reads skin settings files in INI form into style objects, and writes a style back out as
 * settings text. LoadStyles walks every section and turns each STYLE-prefixed one into a
 * BiCssStyle. Tile files named by NM_IMG or HL_IMG are loaded into a per-call cache keyed by file
 * name; both the returned dictionaries and each style's slice references draw from that cache.
 * LoadBackGroupStyles does the same pass for BACK-prefixed sections, producing BackGroudStyle
 * objects. GetStr goes the other way, emitting a section header followed by key lines built by its
 * helper methods. Both loaders report any failure in a message box and end the process rather than
 * returning partial data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// One display style read from a STYLE section; GetStr turns it back into settings text.
    /// </summary>
    [Serializable]
    public class BiCssStyle : ICloneable
    {
        /// <summary>
        /// Holds the full section name including its prefix, as LoadStyles sets it, for example
        /// "STYLE3"; ToString strips the prefix and GetStr writes the name back as the header.
        /// </summary>
        public string styleName="";
        public string fontName = "";
        /// <summary>
        /// The numeric settings use 0 to mean "not set": GetStr omits any of them that is 0, and a
        /// missing key leaves the field at 0 when read back.
        /// </summary>
        public int fontSize = 0;
        public int fontWeight = 0;
        public int fontClearType = 0;
        public int borderSize = 0;
        /// <summary>
        /// Color.Empty marks a colour as not set. For the normal and highlight states, a set colour
        /// takes precedence over the image when GetStr writes the style.
        /// </summary>
        public Color colorNormal = Color.Empty;
        public Color colorHighLight = Color.Empty;
        public Color colorBorder = Color.Empty;
        /// <summary>
        /// Tile-file name as written before the comma in NM_IMG or HL_IMG, without the ".til"
        /// extension; LoadStyles also uses it as the key into the slice cache.
        /// </summary>
        public string refSliceNameNormal = null;
        public string refSliceNameHighLight = null;
        /// <summary>
        /// Index as written in the settings text, which counts from 1; -1 means the state has no
        /// image, and GetStr then writes no image line for it.
        /// </summary>
        public int imgIndexNormal = -1;
        public int imgIndexHighLight = -1;
        /// <summary>
        /// Slice picked from the cached list for refSliceName at index minus one; styles that name
        /// the same tile file point into the same list.
        /// </summary>
        public BiImgSlice sliceNormal = null;
        public BiImgSlice sliceHighLight = null;
        /// <summary>
        /// Of these drawing objects, LoadStyles sets only penBorder; font and brush stay null in
        /// the shown code.
        /// </summary>
        public Font font = null;
        public Brush brush = null;
        public Pen penBorder = null;
        public string imgNormalName;
        public string imgHighLightName;//高亮图形数据

        /// <summary>
        /// Set from FROM_USER, where only the value 1 gives true. GetStr does not write it back, so
        /// it is lost on a save and reload.
        /// </summary>
        public bool fromUser = false;

        public override string ToString()
        {
            // Drops the first five characters, so a section "STYLE3" shows as "3"; a name shorter
            // than five characters throws.
            return styleName.Substring(5);
        }

        /// <summary>
        /// Numeric, colour and string fields are copied by value, so reassigning a field on the
        /// clone leaves the original alone. Changes made inside a shared Pen or slice are seen by
        /// both.
        /// </summary>
        public object Clone()
        {
            // Shallow copy: the clone shares the slice, Font, Brush and Pen objects with this
            // style.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// A colour wins over an image for each state, and an image is written only when both its
        /// file name and index are set. Zero numeric fields are left out, so they read back as
        /// their zero defaults. Example: "[STYLE3]\r\nNM_COLOR=...\r\nFONT_SIZE=12\r\n".
        /// </summary>
        public string GetStr()
        {
            // The header is written first; the loader finds keys by name, so the order of the
            // lines after it does not matter when read back.
            string res = "[" + styleName + "]\r\n";
            // Color equality also compares the known-colour state, so a parsed fully transparent
            // colour is still written.
            if (colorNormal != Color.Empty)
            {
                // A style that has both a normal colour and a normal image writes only NM_COLOR,
                // so its image reference is dropped on a save and reload.
                res += GetColorNormalStr();
            }
            else if (refSliceNameNormal != null && imgIndexNormal != -1)
            {
                // Both the tile name and an index other than -1 are needed. A style with only one
                // of the two writes neither.
                res += GetNormalImageStr();
            }

            if (colorHighLight != Color.Empty)
            {
                // Highlight follows the same rule as normal: HL_COLOR wins, and HL_IMG is the
                // fallback.
                res += GetColorHLStr();
            }
            else if (refSliceNameHighLight != null && imgIndexHighLight != -1)
            {
                res += GetHLImageStr();
            }
            // FONT_CLEARTYPE, FONT_SIZE, FONT_WEIGHT and BORDER_SIZE are written as plain
            // decimals, which matches the int.Parse calls in LoadStyles. A negative value is also
            // written, since only 0 is skipped.
            if (fontClearType != 0)
            {
                res += "FONT_CLEARTYPE=" + fontClearType + "\r\n";
            }
            if (fontSize != 0)
            {
                res += "FONT_SIZE=" + fontSize + "\r\n";
            }
            if (fontWeight != 0)
            {
                res += "FONT_WEIGHT=" + fontWeight + "\r\n";
            }
            if (borderSize != 0)
            {
                res += "BORDER_SIZE=" + borderSize + "\r\n";
            }
            // An empty font name is treated as unset, matching the field's "" initial value.
            if (fontName != "")
            {
                res += "FONT_NAME=" + fontName + "\r\n";
            }
            if (colorBorder != Color.Empty)
            {
                // LoadStyles builds the border colour with FromArgb, so any BORDER_COLOR key that
                // was read is written back, even one whose value parsed to 0.
                res += "BORDER_COLOR=" + colorBorder.ToHexColor() + "\r\n";
            }
            return res;
        }

        /// <summary>
        /// Produces "HL_IMG=name,index". LoadStyles splits this at the comma into the tile name and
        /// the 1-based index, so the stored index is written unchanged.
        /// </summary>
        private string GetHLImageStr()
        {
            string fileName = refSliceNameHighLight;
            // Only template-prefixed names get the suffix; other names are written exactly as
            // read.
            if (fileName.StartsWith(TemplateFilePrefix.prefix))
            {
                fileName += TemplateFilePrefix.suffix;
            }
            string res = "HL_IMG=" + fileName + "," + imgIndexHighLight + "\r\n";
            return res;
        }

        /// <summary>
        /// Normal-state counterpart of GetHLImageStr, producing "NM_IMG=name,index" under the same
        /// suffix rule.
        /// </summary>
        private string GetNormalImageStr()
        {
            string fileName = refSliceNameNormal;
            if (fileName.StartsWith(TemplateFilePrefix.prefix))
            {
                fileName += TemplateFilePrefix.suffix;
            }
            string res = "NM_IMG=" + fileName + "," + imgIndexNormal + "\r\n";
            return res;
        }

        /// <summary>
        /// Public, so callers can emit a single colour line on its own. LoadStyles parses this
        /// value as hexadecimal, so ToHexColor must produce hex digits for the colour to read back.
        /// </summary>
        public string GetColorNormalStr()
        {
            string res = "NM_COLOR=" + colorNormal.ToHexColor() + "\r\n";
            return res;
        }

        public string GetColorHLStr()
        {
            string res = "HL_COLOR=" + colorHighLight.ToHexColor() + "\r\n";
            return res;
        }

        //读取皮肤风格样式
        public static void LoadBackGroupStyles(string path, out List<BackGroudStyle> styleListOut)
        {
            // Outputs start as null so they are assigned even on the failure path, which exits the
            // process anyway.
            styleListOut = null;
            // Every read or parse step below sits inside this try, so one bad key in any BACK
            // section ends the whole program rather than skipping that section.
            try
            {
                List<BackGroudStyle> styleList = new List<BackGroudStyle>();

                // This folder is computed but not read by the rest of this method.
                string dir = path.Substring(0, path.LastIndexOf('\\') + 1);
                BiIni ini = new BiIni(path);
                string[] mainkeyNames = ini.GetMainkeyNames();
                foreach (string mainkeyName in mainkeyNames)
                {
                    string[] subkeys = ini.GetSubkeyNames(mainkeyName);
                    switch (mainkeyName)
                    {
                        // GLOBAL carries no background settings and is passed over. Sections that
                        // neither are GLOBAL nor start with "BACK" are ignored by the default
                        // branch.
                        case "GLOBAL":
                            break;
                        default:
                            {
                                if (mainkeyName.StartsWith("BACK"))
                                {
                                    BackGroudStyle style = new BackGroudStyle();
                                    // The full section name is kept, prefix included, for example
                                    // "BACK2".
                                    style.styleName = mainkeyName;  //完整的stylename
                                    foreach (string subkey in subkeys)
                                    {
                                        switch (subkey)
                                        {
                                            // Example: a value "1,STYLE2" splits into "1" and
                                            // "STYLE2", and style.cand.styleName becomes "STYLE2".
                                            case "CAND":
                                                {
                                                    // Keeps only the second comma field; a value without
                                                    // a comma throws and aborts the whole load.
                                                    style.cand.styleName = ini.GetKeyValue(mainkeyName, subkey).Split(",".ToCharArray())[1];
                                                    break;
                                                }
                                            case "KEY_PANEL":
                                                {
                                                    // Same rule as CAND: the second comma field is kept,
                                                    // and a value without a comma throws.
                                                    style.keyPanel.styleName = ini.GetKeyValue(mainkeyName, subkey).Split(",".ToCharArray())[1];
                                                    break;
                                                }
                                            case "FROM_USER":
                                                {
                                                    // Only the value 1 counts as true; a non-numeric
                                                    // value aborts the load.
                                                    style.fromUser = (int.Parse(ini.GetKeyValue(mainkeyName, subkey)) == 1 ? true : false);
                                                    break;
                                                }
                                            default:
                                                {
                                                    // Any other key sets the icon from DEMO, whatever
                                                    // that key's own name is; a missing DEMO gives "".
                                                    string file = ini.GetKeyValue(mainkeyName, "DEMO");
                                                    style.myIcon.name = file;
                                                    break;
                                                }
                                        }
                                    }
                                    // A BACK section is added even when it has no keys, in which
                                    // case the style keeps its defaults.
                                    styleList.Add(style);
                                }
                                break;
                            }
                    }
                }
                // The list is published only after every section parsed, so a caller never sees a
                // partly filled list.
                styleListOut = styleList;
            }
            catch (Exception ex)
            {
                // Any read or parse error shows the path and message, then ends the process with
                // exit code 0.
                MessageBox.Show(path + "\n" + ex.Message + "\n点击确定后程序将退出!");
                Environment.Exit(0);
            }
        }

        //读取皮肤样式 参数 getImage表示是否读入图片(加快打开速度用的,通常为fals)
        public static void LoadStyles(string path,bool getImage, out List<BiCssStyle> styleListOut, out Dictionary<string, List<BiImgSlice>> dictImgSlicesOut, out Dictionary<string, Image> dictImagesOut)
        {
            // All three outputs start as null, so a failure that reaches the catch block still
            // leaves them assigned before the process exits.
            styleListOut = null;
            dictImgSlicesOut = null;
            dictImagesOut = null;
            try
            {
                // The shared image folder sits two levels above the settings file. Example:
                // "D:\skins\blue\main.ini" gives "D:\skins\blue", then "D:\skins", then "D:\res\".
                string res = path.Substring(0, path.LastIndexOf('\\'));
                if (System.IO.Directory.Exists(res))
                {
                    res = res.Substring(0, res.LastIndexOf('\\'));
                }
                if (System.IO.Directory.Exists(res))
                {
                    res = res.Substring(0,res.LastIndexOf('\\') + 1);
                }
                res += "res\\";

                // The cache is keyed by tile name as written in the settings text, so two
                // spellings of the same file are loaded twice.
                Dictionary<string, List<BiImgSlice>> dict_imgslices = new Dictionary<string, List<BiImgSlice>>();   //存切片及对应的图片名
                Dictionary<string, Image> dict_images = new Dictionary<string, Image>();
                List<BiCssStyle> styleList = new List<BiCssStyle>();
                dictImagesOut = null;
                // Folder of the settings file with its trailing backslash. Example:
                // "D:\skins\blue\main.ini" gives "D:\skins\blue\". Tile files are looked up here
                // first.
                string dir = path.Substring(0, path.LastIndexOf('\\') + 1);
                BiIni ini = new BiIni(path);
                string[] mainkeyNames = ini.GetMainkeyNames();
                foreach (string mainkeyName in mainkeyNames)
                {
                    // Keys are handled by name, so their order inside a section does not matter.
                    // Unknown keys fall through to the empty default branch.
                    string[] subkeys = ini.GetSubkeyNames(mainkeyName);
                    switch (mainkeyName)
                    {
                        case "GLOBAL":
                            // The value is unused, but a missing or non-numeric STYLE_NUM makes
                            // the parse throw and ends the program.
                            long count = ini.GetKeyValueLong(mainkeyName, "STYLE_NUM");
                            break;
                        default:
                            {
                                // The section's full name becomes styleName. Sections with other
                                // prefixes are skipped, and each STYLE section yields exactly one
                                // style in file order.
                                if (mainkeyName.StartsWith("STYLE"))
                                {
                                    BiCssStyle style = new BiCssStyle();
                                    style.styleName = mainkeyName;      //完整的stylename
                                    foreach (string subkey in subkeys)
                                    {
                                        switch (subkey)
                                        {
                                            case "FONT_NAME":
                                                {
                                                    // The name is stored as read. No Font object is
                                                    // created from it here.
                                                    string fontName = ini.GetKeyValue(mainkeyName, subkey);
                                                    style.fontName = fontName;
                                                    break;
                                                }
                                            case "FONT_SIZE":
                                                {
                                                    // FONT_SIZE, FONT_WEIGHT, FONT_CLEARTYPE and
                                                    // BORDER_SIZE use int.Parse, so an empty or
                                                    // non-numeric value throws and reaches the exit
                                                    // path.
                                                    int size = int.Parse(ini.GetKeyValue(mainkeyName, subkey));
                                                    style.fontSize = size;
                                                    break;
                                                }
                                            case "FONT_WEIGHT":
                                                {
                                                    int weight = int.Parse(ini.GetKeyValue(mainkeyName, subkey));
                                                    style.fontWeight = weight;
                                                    break;
                                                }
                                            case "FONT_CLEARTYPE":
                                                {
                                                    int clearType = int.Parse(ini.GetKeyValue(mainkeyName, subkey));
                                                    style.fontClearType = clearType;
                                                    break;
                                                }
                                            case "NM_COLOR":
                                                {
                                                    string colorNormal = ini.GetKeyValue(mainkeyName, subkey);
                                                    // Hex is read as AARRGGBB. Six digits leave alpha at
                                                    // 0, so they are made opaque: "FF0000" becomes
                                                    // opaque red. "80FF0000" keeps alpha 0x80, and
                                                    // "00FF0000" stays fully transparent.
                                                    style.colorNormal = Color.FromArgb(int.Parse(colorNormal,System.Globalization.NumberStyles.HexNumber));
                                                    if (style.colorNormal.A == 0 && colorNormal.Length == 6)
                                                    {
                                                        style.colorNormal = Color.FromArgb(255, style.colorNormal.R, style.colorNormal.G, style.colorNormal.B);
                                                    }
                                                    break;
                                                }
                                            case "HL_COLOR":
                                                {
                                                    string colorHighLight = ini.GetKeyValue(mainkeyName, subkey);
                                                    // Same six-digit rule as NM_COLOR. Example: "00FF00"
                                                    // parses with alpha 0, has length 6, and becomes
                                                    // opaque green.
                                                    style.colorHighLight = Color.FromArgb(int.Parse(colorHighLight, System.Globalization.NumberStyles.HexNumber));
                                                    if (style.colorHighLight.A == 0 && colorHighLight.Length == 6)
                                                    {
                                                        style.colorHighLight = Color.FromArgb(255, style.colorHighLight.R, style.colorHighLight.G, style.colorHighLight.B);
                                                    }
                                                    break;
                                                }
                                            case "BORDER_COLOR":
                                                {
                                                    // There is no six-digit adjustment here, so a
                                                    // six-digit border colour comes out fully
                                                    // transparent.
                                                    int borderColor = int.Parse(ini.GetKeyValue(mainkeyName, subkey), System.Globalization.NumberStyles.HexNumber);
                                                    // FromArgb(int) takes the parsed value as AARRGGBB,
                                                    // so "FF0000FF" gives opaque blue.
                                                    style.colorBorder = Color.FromArgb(borderColor);
                                                    break;
                                                }
                                            case "BORDER_SIZE":
                                                {
                                                    int borderSize = int.Parse(ini.GetKeyValue(mainkeyName, subkey));
                                                    style.borderSize = borderSize;
                                                    break;
                                                }
                                            case "FROM_USER":
                                                {
                                                    // Same rule as in LoadBackGroupStyles: only the
                                                    // value 1 counts as true, and non-numeric text
                                                    // throws.
                                                    style.fromUser = (int.Parse(ini.GetKeyValue(mainkeyName, subkey)) == 1 ? true : false);
                                                    break;
                                                }
                                            case "NM_IMG":
                                                {
                                                    // A value such as "panel,3" splits into the tile
                                                    // name "panel" and the index text "3". A value
                                                    // without a comma throws when items_nm[1] is read
                                                    // below.
                                                    string[] items_nm = ini.GetKeyValue(mainkeyName, subkey).Split(",".ToCharArray());
                                                    string items_nm_str = null;
                                                    string file_name_nm = items_nm[0];
                                                    // Each tile file is loaded once per call and cached
                                                    // by name, so styles naming the same file share the
                                                    // slice list.
                                                    if (!dict_imgslices.ContainsKey(file_name_nm))
                                                    {
                                                        int useAlpha_nm;
                                                        Image im_nm = null;
                                                        // Example: with dir "D:\skins\blue\" and name
                                                        // "panel", this tries "D:\skins\blue\panel.til"
                                                        // first.
                                                        string file_path_nm = dir + items_nm[0] + ".til";
                                                        // The settings file's own folder is searched first;
                                                        // the shared res folder is the fallback.
                                                        if (!System.IO.File.Exists(file_path_nm))
                                                        {
                                                            file_path_nm = res + items_nm[0] + ".til";
                                                        }
                                                        // The alpha flag and text outputs of LoadSlices are
                                                        // not used here. Only the slice list and, when
                                                        // getImage is set, the image are kept.
                                                        dict_imgslices[file_name_nm] = BiImgSlice.LoadSlices(file_path_nm, getImage,out useAlpha_nm, out items_nm_str, out im_nm);
                                                        if (getImage)
                                                        {
                                                            // Images are cached under the same key as the
                                                            // slices, so the two dictionaries returned share
                                                            // their key set when getImage is true.
                                                            dict_images[file_name_nm] = im_nm;
                                                        }
                                                    }
                                                    // The index in the file is 1-based and is stored as
                                                    // written; the slice is taken at index-1. An index
                                                    // of 0 or one past the slice count throws and ends
                                                    // the program.
                                                    style.sliceNormal = dict_imgslices[file_name_nm][(style.imgIndexNormal = int.Parse(items_nm[1])) - 1];
                                                    style.refSliceNameNormal = file_name_nm;
                                                    break;
                                                }
                                            case "HL_IMG":
                                                {
                                                    string[] items_hl = ini.GetKeyValue(mainkeyName, subkey).Split(",".ToCharArray());
                                                    string items_hl_str = null;
                                                    string file_name_hl = items_hl[0];
                                                    // NM_IMG and HL_IMG share this cache, so a tile file
                                                    // already loaded for any state of any style is
                                                    // reused here without touching the disk.
                                                    if (!dict_imgslices.ContainsKey(file_name_hl))
                                                    {
                                                        int useAlpha_hl;
                                                        Image im_hl = null;
                                                        string file_path_hl = dir + items_hl[0] + ".til";
                                                        if (!System.IO.File.Exists(file_path_hl))
                                                        {
                                                            file_path_hl = res + items_hl[0] + ".til";
                                                        }
                                                        dict_imgslices[file_name_hl] = BiImgSlice.LoadSlices(file_path_hl, getImage, out useAlpha_hl, out items_hl_str, out im_hl);
                                                        if (getImage)
                                                        {
                                                            dict_images[file_name_hl] = im_hl;
                                                        }
                                                    }

                                                    // Same 1-based lookup as NM_IMG. Example: "panel,2"
                                                    // stores 2 in imgIndexHighLight and takes slice [1].
                                                    style.sliceHighLight = dict_imgslices[file_name_hl][(style.imgIndexHighLight = int.Parse(items_hl[1])) - 1];
                                                    style.refSliceNameHighLight = file_name_hl;
                                                    break;
                                                }
                                            default:
                                                break;
                                        }
                                    }
                                    // A pen is made for every style, including ones without
                                    // BORDER_COLOR, which get a pen of Color.Empty.
                                    style.penBorder = new Pen(style.colorBorder);
                                    // Styles are added in section order, which is the order
                                    // GetMainkeyNames returns them.
                                    styleList.Add(style);
                                }
                                break;
                            }
                    }
                }
                // The outputs are assigned only after every section has parsed, so a caller sees
                // either the complete set or nothing.
                styleListOut = styleList;
                dictImgSlicesOut = dict_imgslices;
                // When getImage is false, dictImagesOut stays null.
                if (getImage)
                {
                    dictImagesOut = dict_images;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(path + "\n" + ex.Message + "\n点击确定后程序将退出!");
                Environment.Exit(0);
            }
        }
    }
}
