using System.Collections.Generic;

namespace BiSkinTool
{
    /// <summary>
    /// One &lt;file&gt; of Style.xml: the settings file extension it describes and its categories.
    /// </summary>
    public class BiXmlFileItem
    {
        public string _strExt;
        public Dictionary<string, string> _mapDesc = new Dictionary<string, string>();
        public BiXmlCategoryItemList _xmlCategoryItemList = new BiXmlCategoryItemList();

        public BiXmlCategoryItem AddCategoryItem(string name, bool repeat)
        {
            BiXmlCategoryItem item = new BiXmlCategoryItem();
            item._strCategoryname = name;
            item._bRepeat = repeat;
            _xmlCategoryItemList[name] = item;
            return item;
        }
    }

    /// <summary>
    /// One category (section type) of a settings file; a repeated one is numbered, as KEY1, KEY2.
    /// </summary>
    public class BiXmlCategoryItem
    {
        public string _strCategoryname;
        public bool _bRepeat;
        public BiXmlAttrItemList _items = new BiXmlAttrItemList();

        public BiXmlAttrItem AddItem(string name, string type)
        {
            BiXmlAttrItem item = new BiXmlAttrItem(name, type, this);
            _items[name] = item;
            return item;
        }

        public override string ToString()
        {
            return _strCategoryname;
        }
    }

    /// <summary>
    /// One attribute of a category: its name, data type and, for an enum, its options.
    /// </summary>
    public class BiXmlAttrItem
    {
        private static readonly Dictionary<string, BiType> s_types = new Dictionary<string, BiType>
        {
            { "enum", BiType.eEnum }, { "color", BiType.eColor }, { "shadowcolor", BiType.eColor },
            { "int", BiType.eInt }, { "point", BiType.ePoint }, { "rect", BiType.eRect },
            { "scale", BiType.eScale }, { "external", BiType.eExternal }, { "style", BiType.eStyle },
            { "forestyle", BiType.eForeStyle }
        };

        public string strAttrName;
        public BiType dataType;
        public BiXmlCategoryItem refCatItem;
        public BiXmlAttrItemDescDef strDescVal;

        public BiXmlAttrItem(string name, string type, BiXmlCategoryItem category)
        {
            strAttrName = name;
            refCatItem = category;
            if (!s_types.TryGetValue(type, out dataType))
            {
                dataType = BiType.eString;
            }
            strDescVal = dataType == BiType.eEnum ? new BiXmlAttrItemDescEnum() : new BiXmlAttrItemDescDef();
        }

        /// <summary>
        /// The options text; for an enum "0:左,1:中" lists the raw values with their shown texts.
        /// </summary>
        public string _operations
        {
            get { return strDescVal.strDesc; }
            set { strDescVal.strDesc = value; }
        }

        public override string ToString()
        {
            return strAttrName;
        }
    }

    /// <summary>
    /// Enum options: raw value -> shown text, e.g. "0" -> "0:左".
    /// </summary>
    public class BiXmlAttrItemDescEnum : BiXmlAttrItemDescDef
    {
        public Dictionary<string, string> strEnums = new Dictionary<string, string>();

        public override string strDesc
        {
            set
            {
                base.strDesc = value;
                strEnums.Clear();
                foreach (string option in value.Split(','))
                {
                    strEnums[option.Split(':')[0].Trim()] = option.Trim();
                }
            }
        }
    }

    /// <summary>
    /// The categories of one type in a file, for the category list; the items are read anew each time.
    /// </summary>
    public class BiCatItemList
    {
        private BiConfFileItem _file;
        public BiXmlCategoryItem xmlCat;

        public BiCatItemList(BiConfFileItem file, string category)
        {
            _file = file;
            xmlCat = file.xmlCategoryItemList[category];
        }

        public List<BiConfCategoryItem> catList
        {
            get { return _file.GetCatItemList(xmlCat); }
        }

        public override string ToString()
        {
            return xmlCat._strCategoryname;
        }
    }
}
