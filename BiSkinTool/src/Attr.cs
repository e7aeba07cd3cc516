/*
 * Defines the attribute kinds for the config editor. Enum and style attributes store a numeric key
 * but show a display name. Points, rectangles and scales store comma-separated integers. Text
 * entering an enum or style attribute passes through BeforSetValue, which keeps only what precedes
 * the first ':', so "3:Red" is stored as "3". BeforeToString maps a stored key back to its display
 * text. CreateCell and CreateControl fill a grid combo cell or a ComboBox with the display names
 * and preset the current text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace BiSkinTool
{
    /// <summary>
    /// Enum attribute whose allowed keys and display names come from the schema, reached by casting
    /// typeInfo.strDescVal to BiXmlAttrItemDescEnum; that cast throws InvalidCastException if the
    /// schema item holds another description type.
    /// </summary>
    public class BiAttrEnum : BiAttrInt
    {
        

        public BiAttrEnum(BiXmlAttrItem typeInfo):base(typeInfo)
        {
           
        }

       /// <summary>
       /// Keeps the part before the first ':' and accepts it only if it is a key of strEnums;
       /// "2:Blue" becomes "2" when 2 is listed. Any other key shows a message naming the category,
       /// the attribute, the rejected text and the allowed values, then stores the whole shared
       /// style default string instead, ':' part included.
       /// </summary>
       protected override string BeforSetValue(string str)
        {
            string[] strs = str.Split(':');

            BiXmlAttrItemDescEnum descEnum = (BiXmlAttrItemDescEnum)(typeInfo.strDescVal);
           
            string strCHEnum = strs[0];

           
            if (descEnum.strEnums.ContainsKey(strCHEnum))
            {
                return strCHEnum;
            }
            else
            {
                strCHEnum = BiAttrStyle.s_strDefStyle;
                string strMsg = string.Format("[{0}] - {1} 的值不能为:{2},只能为以下值:\n{3}\n现将其设为默认值{4}", typeInfo.refCatItem._strCategoryname, typeInfo.strAttrName, str, typeInfo.strDescVal.strDesc,strCHEnum);
                MessageBox.Show(strMsg);
                return strCHEnum;
            }
        }
        /// <summary>
        /// Enum attributes use the same default as style attributes, "-1:" followed by
        /// s_strINVALID; GeneratorCategory leaves out any value containing s_strINVALID when
        /// saving.
        /// </summary>
        public override string DefaultValue()
        {
            return BiAttrStyle.s_strDefStyle;
        }
        /// <summary>
        /// The stored key must be present in strEnums; otherwise the dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        protected override string  BeforeToString(string str)
        {
            BiXmlAttrItemDescEnum descEnum = (BiXmlAttrItemDescEnum)typeInfo.strDescVal;
            return descEnum.strEnums[str];
        }

        public override DataGridViewCell CreateCell()
        {
           

            // The combo lists display names, not keys. The cell keeps a reference back to this
            // attribute in Tag and in _refCell, so code holding the cell can reach the attribute.
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
           
            BiXmlAttrItemDescEnum descEnum = (BiXmlAttrItemDescEnum)typeInfo.strDescVal;
            foreach (string strEnum in descEnum.strEnums.Values)
            {
                cell.Items.Add(strEnum);
            }

            
            cell.Value = ToString();

            cell.Tag = this;

            _refCell = cell;
            return cell;
        }

        public override Control CreateControl()
        {
          

            // Same item list as CreateCell, but for a stand-alone ComboBox whose Text is set to
            // the current display text.
            ComboBox cb = new ComboBox();

            
            BiXmlAttrItemDescEnum descEnum = (BiXmlAttrItemDescEnum)typeInfo.strDescVal;
            foreach (string strEnum in descEnum.strEnums.Values)
            {
                
                cb.Items.Add(strEnum);

            }

           
            
            cb.Text = ToString();

            return cb;
        }

    }
    /// <summary>
    /// Point attribute stored as "x,y".
    /// </summary>
    public class BiAttrPoint : BiAttrType
    {
        public BiAttrPoint(BiXmlAttrItem typeInfo)
            : base(typeInfo)
        {
        }
        public Point ToPoint()
        {
            // A value holding the invalid marker yields the fallback (20,20) and is not parsed.
            // Otherwise int.Parse reads the first two comma-separated parts, so "15,40" gives
            // X=15, Y=40, and a non-numeric part throws FormatException.
            if(_val.Contains(s_strINVALID))
            {
                return new Point(20,20);
            }
            else
            {
                string[] strs = _val.Split(',');
                Point pt = new Point();
                pt.X = int.Parse(strs[0]);
                pt.Y = int.Parse(strs[1]);
                return pt;

            }
        }

        /// <summary>
        /// Passes 2 to IsInt, the same count of parts that ToPoint reads.
        /// </summary>
        protected override bool CheckValue(string str)
        {
            return IsInt(str,2);
        }
    }
    public class BiAttrRect : BiAttrType
    {
        public BiAttrRect(BiXmlAttrItem typeInfo)
            : base(typeInfo)
        {
        }

        /// <summary>
        /// Reads "x,y,width,height", so "5,6,100,30" gives a 100 by 30 rectangle at (5,6). A value
        /// with the invalid marker gives (0,0,20,20).
        /// </summary>
        public Rectangle ToRect()
        {
          
            if (_val.Contains(s_strINVALID))
            {
                return new Rectangle(0, 0, 20, 20);
            }
            else
            {

                string[] strs = _val.Split(',');
                Rectangle rt = new Rectangle();
                rt.X = int.Parse(strs[0]);
                rt.Y = int.Parse(strs[1]);
                rt.Width = int.Parse(strs[2]);
                rt.Height = int.Parse(strs[3]);

                return rt;
            }
           
        }

        protected override bool CheckValue(string str)
        {
            // Passes 4, matching the four parts that ToRect reads.
            return IsInt(str, 4);
        }
    }
    /// <summary>
    /// Scale attribute checked with a count of 5; it has no converter of its own.
    /// </summary>
    public class BiAttrScale : BiAttrType
    {
        public BiAttrScale(BiXmlAttrItem typeInfo)
            : base(typeInfo)
        {
        }

        protected override bool CheckValue(string str)
        {
            return IsInt(str, 5);
        }
    }
    /// <summary>
    /// Adds no behaviour to BiAttrString; because it is a BiAttrString, GeneratorCategory omits it
    /// from the saved file when its value is empty.
    /// </summary>
    public class BiAttrExternal : BiAttrString
    {
        public BiAttrExternal(BiXmlAttrItem typeInfo):base(typeInfo)
        {
        }

    }
    
    public class BiAttrStyle: BiAttrInt
    {
        
        /// <summary>
        /// Maps a stored style key to its display name. When null, display and editing fall back to
        /// the base BiAttrInt behaviour.
        /// </summary>
        protected Dictionary<string, string> _styleList = null;

        public BiAttrStyle(BiXmlAttrItem typeInfo,Dictionary<string,string> styleList)
            : base(typeInfo)
        {
            _styleList = styleList;

        }

        public static string s_strDefStyle = "-1:"+s_strINVALID;

        public override string DefaultValue()
        {
            return s_strDefStyle;
        }

        /// <summary>
        /// Keeps only the key before ':' and does not check it against _styleList; an unknown key
        /// is caught only when BeforeToString looks it up.
        /// </summary>
        protected override string BeforSetValue(string str)
        {
            string[] strs = str.Split(':');

            return strs[0];
        }

        protected override string BeforeToString(string str)
        {
            if (_styleList == null)
            {
                return base.BeforeToString(str);
            }
            string str1 = null;
            
            // A missing key is treated as fatal: after the message, Environment.Exit(0) ends the
            // process, so a failed lookup never returns.
            try
            {
                str1 = _styleList[str];
            }
            catch (Exception)
            {
                MessageBox.Show("引用的style:" + str + "不存在.\n点击确定后程序将退出!");
                System.Environment.Exit(0);
            }

            return str1;
        }

    
        public override DataGridViewCell CreateCell()
        {
            if (_styleList == null)
            {
                return base.CreateCell();
            }
            // Lists every style display name; the current text comes from ToString, and the cell
            // points back to this attribute through Tag and _refCell.
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();

            foreach (string strEnum in _styleList.Values)
            {
                cell.Items.Add(strEnum);
            }
            cell.Value = ToString();

            cell.Tag = this;

            _refCell = cell;

            return cell;
        }
        
        public override Control CreateControl()
        {
            if (_styleList == null)
            {
                return base.CreateControl();
            }

            ComboBox cb = new ComboBox();
            foreach (string strEnum in _styleList.Values)
            {

                cb.Items.Add(strEnum);

            }

            cb.Text = ToString();

            return cb;
        }


    }
    /// <summary>
    /// Stores only the key before ':', like BiAttrStyle, but has no display or editor overrides, so
    /// it is shown and edited as the base BiAttrInt does.
    /// </summary>
    public class BiAttrForeStyle : BiAttrInt
    {

        protected Dictionary<string, string> _styleList = null;

        public BiAttrForeStyle(BiXmlAttrItem typeInfo, Dictionary<string, string> styleList)
            : base(typeInfo)
        {
            _styleList = styleList;

        }

        public static string s_strDefStyle = "-1:"+s_strINVALID;

        public override string DefaultValue()
        {
            return s_strDefStyle;
        }

        protected override string BeforSetValue(string str)
        {
            string[] strs = str.Split(':');

            return strs[0];
        }
    }
    
}
