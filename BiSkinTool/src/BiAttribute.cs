/*
 * Defines typed skin attribute values that hold a string, check it according to their type, and
 * show it in a data grid cell or a text box. CreateAttr picks the subclass from the item's
 * dataType and falls back to a string attribute for any other type. It then assigns DefaultValue
 * through the Value setter and marks the origin as eDefualt. Setting Value runs BeforSetValue and
 * then CheckValue, unless the text contains the "[None]" marker. A failed check throws
 * ArgumentException, and ToString applies BeforeToString only to values that are not the marker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EditStyleLib;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace BiSkinTool
{
    public abstract class BiAttrType
    {
        /// <summary>
        /// Marker for an unset value. Any text containing it skips conversion and checking in the
        /// Value setter, and is returned as is by ToString.
        /// </summary>
        public readonly static string s_strINVALID = "[None]";
        /// <summary>
        /// Starts as the marker, so ToString returns "[None]" until a value is assigned.
        /// </summary>
        protected string   _val = s_strINVALID;
        /// <summary>
        /// Filled by CreateCell so that refCell can return the last grid cell built for this
        /// attribute. It is null until then.
        /// </summary>
        protected DataGridViewCell _refCell = null;
        protected string _strDesc;
        protected BiXmlAttrItem _typeInfo;

        protected BiAttrType(BiXmlAttrItem typeInfo)
        {
            _typeInfo = typeInfo;
        }
       
        public string strDesc
        {
            set
            {
                _strDesc = value;
            }
            get
            {
                return _strDesc;
            }
        }
       
        /// <summary>
        /// Write-only; the stored text is read back through ToRawString or ToString.
        /// </summary>
        public string Value
        {
            set
            {
                string tempval = value;
                // The marker is tested twice: once on the raw input, and again after
                // BeforSetValue, since a subclass override may return it. In either case the text
                // is stored without calling CheckValue.
                if (tempval.Contains(s_strINVALID) == false)
                {
                    tempval = BeforSetValue(value);
                    if (tempval.Contains(s_strINVALID) == false)
                    {
                        if (!CheckValue(tempval))
                        {
                            // Thrown before _val is assigned, so a rejected value leaves the
                            // previous one in place.
                            throw new System.ArgumentException();
                        }
                    }
                }
                _val = tempval;             
            }
        }


        private BiBelongTo _belongTo;
        public BiBelongTo belongTo
        {
            get { return _belongTo; }
            set {_belongTo =value; }
        }

        public BiXmlAttrItem typeInfo
        {
            get { return _typeInfo; }
        }
   
        /// <summary>
        /// Returns the stored text without passing it through BeforeToString.
        /// </summary>
        public string ToRawString()
        {
            return _val;
        }

        public override string ToString()
        {
            if (_val.Contains(s_strINVALID))
            {
                return _val;
            }
            return BeforeToString(_val.ToString());
        }

        /// <summary>
        /// The cell's Tag points back to this attribute, and the cell is also kept in _refCell.
        /// </summary>
        public virtual DataGridViewCell CreateCell()
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            cell.Value = ToString();
            cell.Tag = this;
            _refCell = cell;
            return (cell);
        }

        /// <summary>
        /// Unlike CreateCell, the text box is not remembered anywhere.
        /// </summary>
        public virtual Control CreateControl()
        {
            TextBox tb = new TextBox();
            tb.Text = ToString();
            return (tb);
        }       

        /// <summary>
        /// styleList is passed only to the eStyle and eForeStyle attributes; every other type
        /// ignores it.
        /// </summary>
        public static BiAttrType CreateAttr(BiXmlAttrItem typeInfo, Dictionary<string, string> styleList)
        {
            BiAttrType attr = null;

            switch (typeInfo.dataType)
            {
                case BiType.eColor :
                    attr = new BiAttrColor(typeInfo);
                    break;
                case BiType.eInt :
                    attr= new BiAttrInt(typeInfo);                 
                    break;
                case BiType.eEnum :
                    attr = new BiAttrEnum(typeInfo);                  
                    break;
                case BiType.ePoint:
                    attr = new BiAttrPoint(typeInfo);
                    break;
                case BiType.eRect:
                    attr = new BiAttrRect(typeInfo);
                    break;
                case BiType.eScale:
                    attr = new BiAttrScale(typeInfo);
                    break;
                case BiType.eExternal:
                    attr = new BiAttrExternal(typeInfo);
                    break;
                case BiType.eStyle:
                    attr = new BiAttrStyle(typeInfo, styleList);
                    break;
                case BiType.eForeStyle:
                    attr = new BiAttrForeStyle(typeInfo, styleList);
                    break;
                default:                    
                    attr = new BiAttrString(typeInfo);
                    break;
            }
            // Goes through the Value setter, so a subclass default that fails CheckValue throws
            // here. The base default is the marker and is stored without a check.
            attr.Value = attr.DefaultValue();
            attr._belongTo = BiBelongTo.eDefualt;
            return attr;
        }
        public virtual string DefaultValue()
        {
            return BiAttrType.s_strINVALID;
        }
        public System.Windows.Forms.DataGridViewCell refCell
        {
            get { return _refCell; } 		
        }

        /// <summary>
        /// True only when str splits on commas into exactly num parts and each part parses as an
        /// int. With num 2, "3,4" is true while "3,4,5" and "3,x" are false. An empty part or an
        /// out-of-range number makes int.Parse throw, which is caught and gives false.
        /// </summary>
        protected static bool IsInt(string str, int num)
        {
            bool ret = true;
           
            try
            {
                String[] splitStringnum = str.Split(',');                
                if (splitStringnum.Length == num)
                {
                    for (int i = 0; i < num; i++)
                    {
                        int.Parse(splitStringnum[i]);
                    }
                } 
                else
                {
                    ret = false;
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }

            return ret;
        
        }

        protected abstract Boolean CheckValue(string str);
        protected virtual string BeforSetValue(string str)
        {
            return str;
        }
        protected virtual string BeforeToString(string str)
        {
            return str;
        }       
    }

    public class BiAttrString : BiAttrType
    {
        public BiAttrString(BiXmlAttrItem typeInfo)
            : base(typeInfo)
        {

        }
        /// <summary>
        /// Every string is accepted.
        /// </summary>
        protected override Boolean CheckValue(string str)
        {
            
            return true;
        }
    }

    public class BiAttrColor : BiAttrType
    {
        public BiAttrColor(BiXmlAttrItem typeInfo)
            : base(typeInfo)
        {

        }
        /// <summary>
        /// The value is valid when ColorTranslator.FromHtml accepts it with a '#' put in front, so
        /// "FF0000" is tested as "#FF0000". Any exception from that call makes it invalid.
        /// </summary>
        protected override Boolean CheckValue(string str)
        {
            Boolean ret = true;
            string temp = "#" + str;
            try
            {
                System.Drawing.ColorTranslator.FromHtml(temp);
            }
            catch (Exception ex)
            {
                ret = false;
            }

            return ret;
        }
    }   

    public class BiAttrInt : BiAttrType
    {
        public BiAttrInt(BiXmlAttrItem typeInfo)
            : base(typeInfo)
        {

        }
        /// <summary>
        /// Accepts any count of comma-separated ints, unlike IsInt, which requires an exact count.
        /// "1,2,3" passes, while "1,,2" fails because the empty part does not parse.
        /// </summary>
        protected override Boolean CheckValue(string str)
        {
            Boolean ret = true;
            try
            {
                String[] splitStringnum = str.Split(',');                
                foreach(string s in splitStringnum)
                {
                     int.Parse(s);
                }
            }
            catch (Exception ex)
            {
                ret = false;
            }

            return ret;
        }
    }
}
