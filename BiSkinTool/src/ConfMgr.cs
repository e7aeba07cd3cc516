/*
 * Loads INI-style skin configuration files, pairs each section and key with the schema read from
 * Style.xml, and writes edited values back. BiConfMgr.IniTypeInfo must run first, because setting
 * BiConfFileItem.fileName resolves the schema entry by file extension. LoadKeyboardConfs loads the
 * shared gen.ini for the screen orientation and lists the files. LoadConfFile on each file builds
 * default sections, applies the file's own values marked eSubFile, then fills the remaining
 * attributes of those same sections from gen.ini. Save renumbers repeated sections and writes only
 * the eSubFile sections and attributes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.Web;


namespace BiSkinTool
{

    /// <summary>
    /// Attribute objects of one section, keyed by attribute name.
    /// </summary>
    public class BiConfAttrList : Dictionary<string, BiAttrType>
    {
    }

    /// <summary>
    /// One section of a loaded file, holding its attributes, its schema type, and whether the file
    /// itself contains it or it came only from gen.ini.
    /// </summary>
    public class BiConfCategoryItem
    {
        // 配置文件中实际的 catetgory 的名字,对于repeat的类型则是类型名 + index。
        private string _strCategoryName = null;

        /// <summary>
        /// Comment lines that preceded the section header; GeneratorCategory writes them back above
        /// it.
        /// </summary>
        protected string _strDesc;

        // 实际的属性列表。
        private BiConfAttrList _attrList;

        // 其对应的 xml 类型信息。
        private BiXmlCategoryItem _xmlCategoryItem;

        /// <summary>
        /// eSubFile marks sections the file itself contains, and only those are saved.
        /// </summary>
        private BiBelongTo _belongTo = BiBelongTo.eDefualt;


        public string strDesc
        {
            get
            {
                return _strDesc;
            }
            set
            {
                _strDesc = value;
            }
        }

        public override string ToString()
        {
            return _strCategoryName;
        }

        public string categoryName
        {
            get
            {
                return _strCategoryName;
            }

            set
            {
                _strCategoryName = value;
            }
        }

        public BiBelongTo belongTo
        {
            get
            {
                return _belongTo;
            }

            set
            {
                _belongTo = value;
            }
        }

        public BiConfAttrList attrList
        {
            get
            {
                return _attrList;
            }

            set
            {
                _attrList = value;
            }
        }
        public BiXmlCategoryItem xmlCategoryItem
        {
            get
            {
                return _xmlCategoryItem;
            }

            set
            {
                _xmlCategoryItem = value;
            }
        }

        /// <summary>
        /// Reuses the attribute already stored under the key, or creates one from the schema item
        /// of the same name, which must then exist in _items. A value rejected with
        /// ArgumentException is replaced by the type's default. Either way the attribute is stored
        /// back under the key.
        /// </summary>
        public BiAttrType AddAttrItem(KeyValuePair<string, string> subKey,
            Dictionary<string,string> styleLis
            )
        {
            BiAttrType attr = null;

            if (attrList.ContainsKey(subKey.Key))
            {
                attr = attrList[subKey.Key];
            }
            else
            {
                attr = BiAttrType.CreateAttr(xmlCategoryItem._items[subKey.Key], styleLis);
            }
            try
            {
                attr.Value = subKey.Value;
            }
            catch (ArgumentException)
            {
                attr.Value = attr.DefaultValue();
            }

            attrList[subKey.Key] = attr;

            return attr;

        }
       
        /// <summary>
        /// Creates one attribute per schema item, so every schema key exists before file values
        /// arrive. Dictionary.Add throws ArgumentException for a name already present, so this runs
        /// on the fresh list that AddCategoryItem provides.
        /// </summary>
        public void CreateDefAttrItem(Dictionary<string, string> styleLis)
        {
          
            foreach (BiXmlAttrItem item in _xmlCategoryItem._items.Values)
            {

                BiAttrType attr = BiAttrType.CreateAttr(item, styleLis);

                _attrList.Add(attr.typeInfo.strAttrName, attr);

            }
                       
        }
      
    }

    /// <summary>
    /// One configuration file on disk: its schema entry, its sections once loaded, and the shared
    /// style list and file-name-to-display-name map.
    /// </summary>
    public class BiConfFileItem
    {
        //保存所有的style。
        private Dictionary<string,string> _styleList = null;
        /// <summary>
        /// Reads nothing: the schema is resolved when fileName is set, and the contents when
        /// LoadConfFile runs.
        /// </summary>
        public BiConfFileItem(Dictionary<string, string> styleList, Dictionary<string, string> skinCHs)
        {
            _styleList = styleList;
            _skinCHs = skinCHs;
        }

        //配置文件名字。
        protected string _strFileName = null;
        //类型列表
        protected BiConfCategoryList _categoryList = null;
        //对应的类型信息。
        private BiXmlFileItem _xmlFileItem = null;

        /// <summary>
        /// Does nothing for a file that was never loaded, since categoryList stays null until
        /// LoadConfFile or CreateDefFileEx runs. With strNewFile null, the file is overwritten in
        /// place after its old text is copied to fileName plus ".bak". Otherwise the text goes to
        /// strNewFile and no backup is made.
        /// </summary>
        public void Save(string strNewFile, BiOperationProxy proxy)
        {
            if (categoryList == null)
            {
                return;
            }

            string strResult = "";
            // 生成重复项的 category 名。
            List<BiXmlCategoryItem> xmlCatItemList = new List<BiXmlCategoryItem>();
            foreach (BiXmlCategoryItem xmlCatItem in xmlCategoryItemList.Values)
            {
                if(xmlCatItem._bRepeat )
                {
                    xmlCatItemList.Add(xmlCatItem);
                }
            }
            // Repeated sections are renumbered from 1 in the order categoryList enumerates them,
            // so instances keyed KEY2, KEY5 and KEY9 are written as KEY1, KEY2 and KEY3. Only
            // categoryName changes; the categoryList keys keep their old names.
            foreach (BiXmlCategoryItem xmlCatItem in xmlCatItemList)
            {
                List<BiConfCategoryItem> catItemList = GetCatItemList(xmlCatItem);
                int i = 1;
                foreach (BiConfCategoryItem catItem in catItemList)
                {
                    catItem.categoryName = xmlCatItem._strCategoryname + i.ToString();
                    i++;
                }
            }

            // Writes only sections the file itself contains; GeneratorCategory ends every line
            // with "\r\n", so the extra "\r\n" leaves a blank line between sections.
            foreach (BiConfCategoryItem catItem in categoryList.Values)
            {
                if (catItem.belongTo == BiBelongTo.eSubFile)
                {
                    string strCat = null;

                    strCat = GeneratorCategory(catItem, proxy);

                    strResult = strResult + strCat+"\r\n";
                }
                
            }


            string strPath = null;
            if (File.Exists(fileName) && strNewFile == null)
            {
                strPath = fileName + ".bak";
                string str = File.ReadAllText(fileName);
                File.WriteAllText(strPath, str);
               
            }

            if (strNewFile == null)
            {
                strNewFile = fileName;
            }

            // Overwrites rather than appends, and Encoding.UTF8 makes the writer emit a byte order
            // mark.
            StreamWriter writer = new StreamWriter(strNewFile, false, System.Text.Encoding.UTF8);//可添加参数 true、false ：是否叠加写 
            try
            {
                writer.Write(strResult);
            }
            finally
            {
                if (writer != null) writer.Dispose();
            }

        }   

        /// <summary>
        /// Looks up the bare file name, with double quotes removed, in _skinCHs and falls back to
        /// that name; without a map it returns the bare name unchanged. LoadKeyboardConfs and
        /// UpdateGenConfFile compare files against this text.
        /// </summary>
        public override string ToString()
        {
            if (_skinCHs == null)
            {
                return Path.GetFileName(_strFileName);
            }
            else
            {
                string strFileName = Path.GetFileName(_strFileName).Replace("\"", "");
                if (_skinCHs.ContainsKey(strFileName))
                {
                    return _skinCHs[strFileName];
                    
                }
                return strFileName;
            }
            
        }
        public string fileName
        {
            get
            {
                return _strFileName;
            }
            // Only the first assignment resolves the schema entry by extension (such as ".ini")
            // and seeds the repeat counters; later assignments change the path only. The extension
            // must match some schema entry's _strExt, because InitRepeatInfo reads that entry's
            // categories.
            set
            {
                _strFileName = value;
                if (_xmlFileItem == null)
                {
                    _xmlFileItem = BiConfMgr.FindConfFile(Path.GetExtension(_strFileName));
                    InitRepeatInfo();
                }
           }
        }
        public Dictionary<string, string> styleList
        {
            get
            {
                return _styleList;
            }
        }
        public BiConfCategoryList categoryList 
        {
            get
            {
                return _categoryList;
            }
        }
        public BiXmlFileItem xmlFileItem
        {
            get
            {
                return _xmlFileItem;
            }
        }

        public BiXmlCategoryItemList xmlCategoryItemList
        {
            get
            {
                return _xmlFileItem._xmlCategoryItemList;
            }
        }

        /// <summary>
        /// Finds the schema section by exact name; the indexer throws KeyNotFoundException for an
        /// unknown name.
        /// </summary>
        public List<BiConfCategoryItem> GetCatItemList(string str)
        {
            BiXmlCategoryItem xmlCategoryItem = xmlCategoryItemList[str];

            return GetCatItemList(xmlCategoryItem);

        }
        /// <summary>
        /// Linear scan comparing schema objects by reference. It returns every instance of a
        /// repeated section, or the single instance of a plain one, and an empty list when there
        /// are none.
        /// </summary>
        public List<BiConfCategoryItem> GetCatItemList(BiXmlCategoryItem xmlCatItem)
        {
            List<BiConfCategoryItem> strLis = new List<BiConfCategoryItem>();
            foreach (BiConfCategoryItem catItem in categoryList.Values)
            {
                if (catItem.xmlCategoryItem == xmlCatItem)
                {
                    strLis.Add(catItem);
                }
            }
            return strLis;
        }
        /// <summary>
        /// Gets or creates a section by its exact name, so a section met again in gen.ini reuses
        /// the item built from the file. A new item is matched to its schema type through
        /// GetCategoryItem, registered, counted for repeat numbering and filled with default
        /// attributes. The name must resolve to a schema type, because UpdateRepeadInfo reads it.
        /// </summary>
        public BiConfCategoryItem AddCategoryItem(string str,Dictionary<string,string> styleLis)
        {
            
            BiConfCategoryItem catItem = null;
            if (categoryList == null)
            {
                _categoryList = new BiConfCategoryList();
            }
            if (_categoryList.TryGetValue(str, out catItem))
            {
                return catItem;
            }
            catItem = new BiConfCategoryItem();
            catItem.attrList = new BiConfAttrList();
            catItem.categoryName = str;
            catItem.xmlCategoryItem = GetCategoryItem(xmlCategoryItemList, catItem.categoryName);

            _categoryList.Add(catItem.categoryName, catItem);
            UpdateRepeadInfo(catItem);

            catItem.CreateDefAttrItem(styleLis);

            return catItem;

        }
        /// <summary>
        /// Runs once per file: categoryList is non-null afterwards, so later calls return at once.
        /// Defaults must exist before the file is read, because SetAttrsValue only fills attributes
        /// that already exist. Gen.ini is applied last so it cannot override values the file set.
        /// </summary>
        public void LoadConfFile()
        {
            if (categoryList != null)
            {
                return;
            }
            CreateDefFile();

            BiConfMainKeyList mainKeys = BiConfReader.Load(fileName);

            IniConfFileFromFile(mainKeys, BiBelongTo.eSubFile);

            AddGenConf();
                
        }

       
        /// <summary>
        /// Merges gen.ini into every .ini file except gen.ini itself, which also appears in the
        /// file list. genIniMainKeyList must already have been set by LoadGenConfFile.
        /// </summary>
        public void AddGenConf()
        {
            if (_strFileName.Contains(".ini") && !fileName.Contains("gen.ini"))
            {

                IniConfFileFromFile(genIniMainKeyList, BiBelongTo.eGen);

                
            }
        }
        /// <summary>
        /// Builds one section per non-repeated schema type; repeated types get instances only from
        /// file content.
        /// </summary>
        private void CreateDefFile()
        {
            if (categoryList != null)
            {
                return;
            }
            _categoryList = new BiConfCategoryList();
            foreach (BiXmlCategoryItem item in xmlCategoryItemList.Values)
            {
                if (!item._bRepeat)
                {
                    AddCategoryItem(item._strCategoryname, styleList);
                }
            }
        }
        /// <summary>
        /// Starts a file from defaults instead of disk content. For .ini files the PANEL section is
        /// marked as the file's own, so it is saved and receives gen.ini values. The schema must
        /// define PANEL as a non-repeated type, otherwise the indexer throws.
        /// </summary>
        public void CreateDefFileEx()
        {

            CreateDefFile();

                if (_xmlFileItem._strExt == ".ini")
                {
                    _categoryList["PANEL"].belongTo = BiBelongTo.eSubFile;
                    IniConfFileFromFile(genIniMainKeyList, BiBelongTo.eGen);
                }
        }

        /// <summary>
        /// Highest index seen for each repeated schema type, keyed by type name; stays null when
        /// the schema has no repeated types.
        /// </summary>
        protected Dictionary<string, int> _mapRepeatInfo = null;

        public Dictionary<string, int> mapRepeatInfo
        {
            get
            {
                return _mapRepeatInfo;
            }
        }

        /// <summary>
        /// Copies value, comment and ownership for each raw key that already has an attribute, so
        /// keys unknown to the schema are dropped. Attributes the file already owns are left
        /// unchanged; this is what keeps gen.ini, applied second, from overwriting a file's own
        /// value.
        /// </summary>
        protected void SetAttrsValue(BiConfCategoryItem categoryItem, BiConfAttrSubKeyList subKeys,BiBelongTo belongTo)
        {

            BiAttrType attr = null;
            foreach (KeyValuePair<string, BiRawAttr> keyAndValue in subKeys)
            {
                
                attr = null;

                if(categoryItem.attrList.TryGetValue(keyAndValue.Key, out attr)
                    && attr.belongTo!=BiBelongTo.eSubFile
                    )
                {
                    // The key equals strAttrName because CreateDefAttrItem stored each attribute
                    // under that name.
                    attr.Value = subKeys[attr.typeInfo.strAttrName].strVal;

                    attr.strDesc = subKeys[attr.typeInfo.strAttrName].strDesc;
                    attr.belongTo = belongTo;
                }
                
            }
            
           
        }

        /// <summary>
        /// Tries the exact name, then the name with all trailing digits stripped, so "KEY12"
        /// resolves to the KEY type when no type is named KEY12. Returns null when neither matches.
        /// </summary>
        protected static BiXmlCategoryItem GetCategoryItem(BiXmlCategoryItemList xmlCategoryList, string str)
        {
            BiXmlCategoryItem categoryItem = null;

            // 先在最原始的集合里面寻找，代表这个category的名字确是没有序列号的。
            xmlCategoryList.TryGetValue(str, out categoryItem);

            if (categoryItem == null)
            {
                char[] chs = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                str = str.TrimEnd(chs);

                xmlCategoryList.TryGetValue(str, out categoryItem);
                
            }
            return categoryItem;
        }

        /// <summary>
        /// For a repeated type, parses the text after the type name as the index and raises the
        /// stored maximum; KEY12 with type KEY gives 12. A repeated section written without digits
        /// leaves an empty suffix, and int.Parse then throws FormatException.
        /// </summary>
        protected void UpdateRepeadInfo(BiConfCategoryItem catItem)
        {
            
            if (catItem.xmlCategoryItem._bRepeat)  // 对于重复类型
            {
                //对于不同的重复类型，category名字的后取值是不同的。
                string strRepeatIndex = catItem.categoryName.Substring(catItem.xmlCategoryItem._strCategoryname.Length);
                int iRepeatValue = int.Parse(strRepeatIndex);
                if (iRepeatValue > _mapRepeatInfo[catItem.xmlCategoryItem._strCategoryname])
                {
                    _mapRepeatInfo[catItem.xmlCategoryItem._strCategoryname] = iRepeatValue;
                }
            }
        }
        protected void InitRepeatInfo()
        {
            // Called from the first fileName assignment; each repeated type gets its own counter.
            foreach (BiXmlCategoryItem xmlCatItem in xmlCategoryItemList.Values)
            {
                if (xmlCatItem._bRepeat)
                {
                    if (_mapRepeatInfo == null)
                    {
                        _mapRepeatInfo = new Dictionary<string, int>();
                    }
                    _mapRepeatInfo.Add(xmlCatItem._strCategoryname, 0);   // 设置最大值为0。保证从index=1开始。
                }
            }
        }
        /// <summary>
        /// Applies one parsed file to this item. Sections with no schema type are skipped; the rest
        /// are fetched or created, and a section comment from the source replaces the stored one.
        /// Values go only into sections the file itself owns, so in the gen.ini pass a section
        /// found only in gen.ini is created with defaults but gets no values and is not saved.
        /// </summary>
        private void IniConfFileFromFile( BiConfMainKeyList mainKeyList,BiBelongTo belongTo)
        {
          

            foreach (KeyValuePair<string, BiConfAttrSubKeyList> keyAndValue in mainKeyList)
            {
                Log.d(keyAndValue.ToString ());
                // find corresponding XML category
                BiXmlCategoryItem xmlCategoryItem = GetCategoryItem(this.xmlCategoryItemList, keyAndValue.Key);

                if (xmlCategoryItem == null )
                {

                    continue;
                }

                BiConfCategoryItem catItem = AddCategoryItem(keyAndValue.Key, _styleList);

                if (keyAndValue.Value.strDesc != null)
                {
                    catItem.strDesc = keyAndValue.Value.strDesc;
                }
                if (belongTo == BiBelongTo.eSubFile)
                {
                    catItem.belongTo = belongTo;
                }
                

                if(catItem.belongTo== BiBelongTo.eSubFile)
                {
                    SetAttrsValue(catItem, keyAndValue.Value, belongTo);
                }
              
                
            }
        }
        /// <summary>
        /// Builds one section's text: the section comment, the [name] header, then name=value lines
        /// with their comments for the file's own attributes. For example, an owned attribute x
        /// with value 3 in KEY1 gives "[KEY1]\r\nx=3\r\n".
        /// </summary>
        private static string GeneratorCategory(BiConfCategoryItem catItem, BiOperationProxy proxy)
        {
            string strCategory = null;
            if (catItem.strDesc != null)
            {
                strCategory = strCategory + catItem.strDesc + "\r\n";
            }

            strCategory += string.Format("[{0}]\r\n", catItem.categoryName);

           
          

            foreach (KeyValuePair<string, BiAttrType> kv in catItem.attrList)
            {
                if (kv.Value.belongTo == BiBelongTo.eSubFile)
                {
                    // Values still holding the invalid marker, such as the style default, are left
                    // out.
                    if (kv.Value.ToRawString().Contains(BiAttrType.s_strINVALID))
                    {
                        continue;
                    }
                    // String attributes, BiAttrExternal included, are also left out when their
                    // trimmed text is empty, so no empty "name=" line is written; other types keep
                    // an empty value.
                    bool bEmptyBackImage = kv.Value is BiAttrString;

                    string strNewVal = kv.Value.ToRawString().Trim();

                    if (bEmptyBackImage && strNewVal.Length == 0 )
                    {

                        continue;
                    }

                    if (kv.Value.strDesc != null)
                    {
                        strCategory = strCategory
                            + kv.Value.strDesc + "\r\n";
                    }
                    strCategory += string.Format("{0}={1}\r\n", kv.Key, strNewVal);
                    
                }
            }
            return strCategory;
        }
        /// <summary>
        /// The first call reads dir\gen.ini and caches it as the portrait list; later calls reuse
        /// that cache whatever dir is. Either way, the cached object becomes the active
        /// genIniMainKeyList, so edits made through the active list persist in the cache.
        /// </summary>
        public static void LoadPortGenConf(string dir)
        {
            if (_portGenIniMainKeyList == null)
            {
                _genIniMainKeyList = BiConfReader.Load(dir + "\\gen.ini");
                _portGenIniMainKeyList = _genIniMainKeyList;
            }
            else
            {
                _genIniMainKeyList = _portGenIniMainKeyList;
            }
        }
        /// <summary>
        /// Same as LoadPortGenConf, for the landscape cache.
        /// </summary>
        public static void LoadLandGenConf(string dir)
        {
            if (_landGenIniMainKeyList == null)
            {
                _genIniMainKeyList = BiConfReader.Load(dir + "\\gen.ini");
                _landGenIniMainKeyList = _genIniMainKeyList;
            }
            else
            {
                _genIniMainKeyList = _landGenIniMainKeyList;
            }
        }

        /// <summary>
        /// Drops every cached gen.ini, so the next load reads from disk again.
        /// </summary>
        public static void CleanGenConf()
        {
            _genIniMainKeyList = null;
            _landGenIniMainKeyList = null;
            _portGenIniMainKeyList = null;
        }

        /// <summary>
        /// Active gen.ini contents shared by every file item. It is the same object as one of the
        /// two orientation caches below, or an empty list when gen.ini was missing.
        /// </summary>
        private static BiConfMainKeyList _genIniMainKeyList = null;
        private static BiConfMainKeyList _landGenIniMainKeyList = null;
        private static BiConfMainKeyList _portGenIniMainKeyList = null;

        private Dictionary<string, string> _skinCHs = null;
        
        public static BiConfMainKeyList LandGenIniMainKeyList
        {
            get
            {
                return _landGenIniMainKeyList;
            }

            set
            {
                _landGenIniMainKeyList = value;
            }
        }

        public static BiConfMainKeyList PortGenIniMainKeyList
        {
            get
            {
                return _portGenIniMainKeyList;
            }

            set
            {
                _portGenIniMainKeyList = value;
            }
        }

        public static BiConfMainKeyList genIniMainKeyList
        {
            get
            {
                return _genIniMainKeyList;
            }

            set
            {
                _genIniMainKeyList = value;
            }
        }
    }


    public class BiConfigFileList : List<BiConfFileItem>
    {
    }
    public class BiConfCategoryList : Dictionary<string, BiConfCategoryItem>
    {
    }

    /// <summary>
    /// Owns the file list for the current screen orientation and keeps the portrait and landscape
    /// lists, so switching back reuses the loaded items with their unsaved edits.
    /// </summary>
    public class BiConfMgr
    {
        protected BiConfigFileList _confFileList = new BiConfigFileList();
        /// <summary>
        /// Schema for all file types, shared statically and filled by IniTypeInfo.
        /// </summary>
        protected static BiXmlFileList _xmlFileList = null;

        protected BiConfigFileList _portConfFileList = null;
        protected BiConfigFileList _landConfFileList = null;

        protected string _strConfDir = null;



        protected static string s_strXml = "\\XMLSchema\\Style.xml";

        private static Dictionary<string, string> _skinCHs = null;


        static protected int _maxStrName = 0;
        /// <summary>
        /// Loads the schema from Style.xml under the application folder. Any exception, including
        /// one from reading conf.ini, shows its message and ends the process.
        /// </summary>
        public static void IniTypeInfo()
        {
              
           
            try
            {
                string strPath = Application.StartupPath + s_strXml;
                IniTypeInfo(strPath);
                
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\n点击确定后程序将退出!");
                System.Environment .Exit (0);
               
            }
           
        }
        /// <summary>
        /// Parses the schema, then reads conf.ini next to the executable and keeps its SKIN_CH
        /// section as the file-name-to-display-name map used by BiConfFileItem.ToString.
        /// </summary>
        public static void IniTypeInfo(string strXml)
        {
            BiXmlParser xmlParser = new BiXmlParser();

            _xmlFileList = xmlParser.Load(strXml);

            string strPathCH = Application.StartupPath + s_skinCH;

            BiIni skinCH = new BiIni(strPathCH);

            _skinCHs = skinCH.ListMainKey["SKIN_CH"].subKeys;


            
        }

        protected static string s_skinCH = "\\XMLSchema\\conf.ini";
        public static BiXmlFileList xmlFileList
        {
            get { return _xmlFileList; }
        }
        /// <summary>
        /// 根据extend搜索对应的文件。
        /// </summary>
        public static BiXmlFileItem FindConfFile(string strExt)
        {
            //遍历文件
            foreach (BiXmlFileItem _fileItem in _xmlFileList)
            {
                // Exact, case-sensitive match including the dot, such as ".ini"; the first
                // matching entry wins, and null means no schema exists for that extension.
                if (strExt == _fileItem._strExt)
                {
                    return _fileItem;
                }
            }

            return null;
        }

       
        /// <summary>
        /// Loads gen.ini for the orientation first, then reuses that orientation's cached list if
        /// one exists, without rescanning strFolder. Otherwise each file matching "*" plus the type
        /// (".ini" gives "*.ini") becomes an unloaded item. The two fixed display names are moved
        /// to the front in that order, the rest follow in Directory.GetFiles order, and the result
        /// is cached for the orientation.
        /// </summary>
        public void LoadKeyboardConfs(string strFolder,string strFileType,Dictionary<string,string> styleList,ScreenType screenType)
        {
            LoadGenConfFile(strFolder,strFileType,screenType);

            if (screenType == ScreenType.port  && _portConfFileList != null)
            {
                _confFileList = _portConfFileList;
                return;
            }
            if (screenType == ScreenType.land  && _landConfFileList != null)
            {
                _confFileList = _landConfFileList;
                return;
            }

            _confFileList = new BiConfigFileList();
            
            strFileType = "*" + strFileType;
            string[] conf_files = Directory.GetFiles(strFolder, strFileType);


            BiConfigFileList confFileList = new BiConfigFileList();
            foreach (string strFile in conf_files)
            {
               
                BiConfFileItem item = new BiConfFileItem(styleList, _skinCHs);
                item.fileName = strFile;
                confFileList.Add(item);
            }
            // Each loop removes at most one match and then stops, so only the first file with that
            // display name is moved.
            for (int i = 0; i < confFileList.Count; i++)
            {
                BiConfFileItem item = confFileList[i];
                if (item.ToString() == "拼音9键")
                {
                    _confFileList.Add(item);
                    confFileList.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < confFileList.Count; i++)
            {
                BiConfFileItem item = confFileList[i];
                if (item.ToString() == "拼音26键")
                {
                    _confFileList.Add(item);
                    confFileList.RemoveAt(i);
                    break;
                }
            }
            for (int i = 0; i < confFileList.Count; i++)
            {
                BiConfFileItem item = confFileList[i];
               

                _confFileList.Add(item);
            }
            confFileList = null;
            if (screenType == ScreenType.port)
            {
                _portConfFileList = _confFileList;
            }
            else
            {
                _landConfFileList = _confFileList;
            }
            
        }

        /// <summary>
        /// Only .ini file types use gen.ini; when present it is read, or reused, through the
        /// per-orientation cache in BiConfFileItem.
        /// </summary>
        private void LoadGenConfFile(string dir, string strFileType, ScreenType screenType)
        {
            if (strFileType.Contains(".ini"))
            {
                string strPath = dir + "\\gen.ini";
                if (!File.Exists(strPath))
                {
                    
                    MessageBox.Show("没有找到gen.ini文件");
                    // This screen then has no gen values, rather than none at all or another
                    // screen's.
                    BiConfFileItem.genIniMainKeyList = new BiConfMainKeyList();
                    return;
                }
                if (screenType == ScreenType.port)
                {
                    BiConfFileItem.LoadPortGenConf(dir);
                }
                else
                {
                    BiConfFileItem.LoadLandGenConf(dir);
                }
            }
        }
         /// <summary>
        /// 保存所有的配置文件。
        /// </summary>
        public void SaveAll(BiIniOPProxy proxy)
        {
            // Saves the current list, then the other orientation's cached list, so edits made
            // before switching orientation are written too. Files never loaded return from Save
            // without writing.
            SaveConfFileList(_confFileList, proxy);

            if (proxy.ScreenType == ScreenType.port)
            {
                SaveConfFileList(_landConfFileList, proxy);
            }
            else
            {
                SaveConfFileList(_portConfFileList, proxy);
            }
            
           
          
        }
        /// <summary>
        /// Skips a null list and null entries; every file is overwritten in place and gets a .bak
        /// copy.
        /// </summary>
        private void SaveConfFileList(List<BiConfFileItem> fileLists,BiIniOPProxy proxy)
        {
            if (fileLists == null)
            {
                return;
            }
            for (int i = 0; i < fileLists.Count; i++)
            {
                BiConfFileItem confFileItem = fileLists[i];
                if (confFileItem == null)
                {
                    continue;
                }
                
                confFileItem.Save(null, proxy);
            }
        }
       
        /// <summary>
        /// iIndex must be a valid position in the current list, otherwise the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void Save(int iIndex, BiIniOPProxy proxy)
        {
            BiConfFileItem confFileItem = _confFileList[iIndex];

            if (confFileItem == null)
            {
                MessageBox.Show("请选择要保存的文件");
                return;
            }
            confFileItem.Save(null,proxy);
        }

        /// <summary>
        /// Returns null without adding when the exact path string is already listed. The new item
        /// goes into the current list, which is the same object as the orientation's cached list,
        /// and it is not loaded yet.
        /// </summary>
        public BiConfFileItem AddConfFile(string file,Dictionary<string,string> styleList)
        {
            foreach (BiConfFileItem confFileItem in _confFileList)
            {
                if (confFileItem.fileName == file)
                {
                    return null;
                }
            }

            BiConfFileItem newFileItem = new BiConfFileItem(styleList, _skinCHs);
            newFileItem.fileName = file;
            _confFileList.Add(newFileItem);

            return newFileItem;

        }
        /// <summary>
        /// Sets styleType to styleName in three places. First, in the panelType section of the file
        /// whose display name equals the fixed name, loading that file on demand and marking the
        /// attribute as its own so Save writes it. Second, in the same section of the file at
        /// iIndex, when that attribute exists. Third, in the in-memory gen.ini list when it has the
        /// section, adding the key if missing; this gen.ini change is not written to disk here. The
        /// file at iIndex must be loaded, and both files must contain the section, or a lookup
        /// throws.
        /// </summary>
        public void UpdateGenConfFile(string panelType, int iIndex, string styleName, string styleType)
        {
            foreach (BiConfFileItem confFileItem in _confFileList)
            {
                if (confFileItem.ToString() == "背景")
                {
                    if (confFileItem.categoryList == null)
                    {
                        confFileItem.LoadConfFile();
                    }
                    BiConfCategoryItem catItem = confFileItem.categoryList[panelType];
                    BiAttrType attr = catItem.attrList[styleType] ;
                    attr.Value = styleName;
                    attr.belongTo = BiBelongTo.eSubFile;
                    break;
                }
            }
            
            BiConfCategoryItem categroyItem = _confFileList[iIndex].categoryList[panelType];
            
            BiAttrType attrItem = null;
            

            if(categroyItem.attrList.ContainsKey(styleType) )
            {
                 attrItem= categroyItem.attrList[styleType];
                attrItem.Value = styleName;
                
            }

          
            
            if (BiConfFileItem.genIniMainKeyList.ContainsKey(panelType))
            {
                BiConfAttrSubKeyList subKeys = BiConfFileItem.genIniMainKeyList[panelType];
                if(!subKeys.ContainsKey(styleType))
                {
                    BiRawAttr ra = new BiRawAttr();
                    ra.strVal = styleName;
                    subKeys.Add(styleType, ra);
                }
                else
                {
                    subKeys[styleType].strVal = styleName;
                }
            }
        }
        /// <summary>
        /// Returns the previous raw value and then stores the new one; the section and attribute
        /// must both exist.
        /// </summary>
        public string UpdateConfFileList(string panelType, int iIndex, string styleName, string styleType)
        {
           
            BiConfCategoryItem categroyItem = _confFileList[iIndex].categoryList[panelType];
            
            BiAttrType attrItem = categroyItem.attrList[styleType];
            string strPreName = attrItem.ToRawString();
            attrItem.Value = styleName;


            return strPreName;
        }
        /// <summary>
        /// Clears the current and cached lists; LoadKeyboardConfs must run again before any call
        /// that reads _confFileList.
        /// </summary>
        public void cleanConf()
        {
            _portConfFileList = null;
            _landConfFileList = null;

            _confFileList = null;
        }
        /// <summary>
        /// Matches the bare file name exactly and case-sensitively, logging each name it checks;
        /// returns null when none matches.
        /// </summary>
        public BiConfFileItem GetConfFile(string strName)
        {
            for (int i = 0; i < _confFileList.Count; i++)
            {
                Log.d(Path.GetFileName(_confFileList[i].fileName ));
                if (Path.GetFileName(_confFileList[i].fileName) == strName)
                {
                    return _confFileList[i];
                }
            }
            return null;

        }

        public BiConfFileItem GetConfFile(int iIndex)
        {
            return _confFileList[iIndex];
        }
        public BiConfigFileList confFileList
        {
            get
            {
                return _confFileList;
            }
            set
            {
                _confFileList = value;
            }
        }

        public BiConfigFileList landConfFileList
        {
            get
            {
                return _landConfFileList;
            }
            set
            {
                _landConfFileList = value;
            }
        }
        public BiConfigFileList portConfFileList
        {
            get
            {
                return _portConfFileList;
            }
            set
            {
                _portConfFileList = value;
            }
        }
        public string confDir
        {
            get
            {
                return _strConfDir;
            }
            set
            {
                _strConfDir = value;
            }
        }

        public static Dictionary<string, string> SkinCHs
        {
            get
            {
                return _skinCHs;
            }

            set
            {
                _skinCHs = value;
            }
        }
    }



    /// <summary>
    /// One key's value text plus the comment lines that preceded it in the source file.
    /// </summary>
    public class BiRawAttr
    {
        public string strVal;
        public string strDesc;
    }
    /// <summary>
    /// All keys of one section, plus the comment lines above its header.
    /// </summary>
    public class BiConfAttrSubKeyList : Dictionary<string, BiRawAttr>
    {
        public string strDesc;
    }
    public class BiConfMainKeyList : Dictionary<string, BiConfAttrSubKeyList>
    {
    }

    public class BiConfReader
    {
        /// <summary>
        /// Reads the whole file, using StreamReader's default encoding detection. Blank lines are
        /// skipped, and lines starting with ';' collect as the comment for the next section or key;
        /// comments after the last key are dropped. Inline comments are not recognised, so they
        /// stay part of the value.
        /// </summary>
        public static BiConfMainKeyList Load(string strFile)
        {

            BiConfMainKeyList mainKeys = new BiConfMainKeyList();

            // 提取出所有 category 和对应的属性。
            using (StreamReader sr = new StreamReader(strFile))
            {
                BiConfAttrSubKeyList subKeys = null;
                string strDesc = null;
                string curCategoryName = null;
                while (!sr.EndOfStream)
                {
                    string str = sr.ReadLine().Trim();

                    if (str.Trim() == "")  //跳过空行
                    {
                        continue;
                    }
                    else if (str[0] == ';') //注释作为描述保留
                    {
                        // Consecutive comment lines are kept together, one per line.
                        strDesc = strDesc == null ? str.Trim() : strDesc + "\r\n" + str.Trim();

                    }
                    else //处理每行
                    {
                        str = str.Trim();
                        // A header such as "[ KEY1 ]" gives KEY1: Trim removes every leading and
                        // trailing bracket character, then spaces.
                        if (str.StartsWith("[") && str.EndsWith("]"))
                        {
                            str = str.Trim("[]".ToCharArray()).Trim();
                            subKeys = new BiConfAttrSubKeyList();
                            subKeys.strDesc = strDesc;
                            strDesc = null;
                            // A duplicate header is reported, but the fresh subKeys list never
                            // enters mainKeys, so the keys that follow it are not kept.
                            try
                            {
                                curCategoryName = str;
                                mainKeys.Add(str, subKeys);
                                continue;
                            }
                            catch (ArgumentException e)
                            {

                                string strMsg = e.Message + "重复项是:" + str;
                                MessageBox.Show(strMsg);

                                continue;
                            }
                        }



                        try
                        {
                            // Splits at the first '=', so "a = b=c" gives key a and value b=c. A
                            // line with no '=', or one starting with '=', is reported and skipped,
                            // and so is a key that appears before any section.
                            int iIndex = str.IndexOf('=');
                            if (iIndex <= 0)
                            {
                                MessageBox.Show("你是否在以下语句中使用了全角的 '='?\r\n"
                            + "[" + curCategoryName + "]\r\n" + str);
                                continue;
                            }
                            if (subKeys == null)
                            {
                                MessageBox.Show("以下语句之前没有[节]:\r\n" + str);
                                continue;
                            }
                            BiRawAttr rawAttr = new BiRawAttr();
                            string strAttrName = str.Substring(0, iIndex).Trim();
                            rawAttr.strVal = str.Substring(iIndex + 1).Trim();
                            rawAttr.strDesc = strDesc;
                            strDesc = null;
                            // A key repeated within a section is reported, and the first value is
                            // kept.
                            subKeys.Add(strAttrName, rawAttr);

                        }
                        catch (ArgumentException e)
                        {
                            string strMsg = e.Message + "\r\n重复项是:" + str;
                            MessageBox.Show(strMsg);
                        }
                    }
                }
                sr.Close();
            }
            return mainKeys;
        }
    }
}
