/*
 * CreateOpProxy picks a proxy from the file extension, and the grid then calls its hooks as the
 * user selects a file and adds or deletes rows. Subclasses register, in _relateAttrs, a repeated
 * category whose row count is stored in an attribute of another category. ChangeReleateAttr keeps
 * that counter in step with the rows, and IsReadOnly locks it. OnFileSelectionChanged must run
 * before rows change, because the counter is read from the stored file item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// This Proxy between BiCategoryItem Touchs and Properites
    /// It defines: 
    /// 1.Which categories should be displayed in the DataGridView when one file is selected, 
    /// 2.And which value are Relative/Readonly
    /// </summary>
    public class BiOperationProxy
    {
        /// <summary>
        /// Maps a repeated category name to the category and attribute that hold its count, e.g.
        /// "ICON" to ("GLOBAL", "ICON_NUM").
        /// </summary>
        protected Dictionary<string, KeyValuePair<string, string>> _relateAttrs = new Dictionary<string, KeyValuePair<string, string>>();
        protected BiConfFileItem _refFileItem;
        protected BiOperationProxy() { }
        public virtual void OnFileSelectionChanged(BiConfFileItem fileItem)
        {
            _refFileItem = fileItem;
        }

        public virtual void OnFileClean()
        {
            _refFileItem = null;
        }

        public virtual void OnRowHeaderMouseClick(BiConfCategoryItem key)
        {

        }

        public virtual void OnUserAddedRow(BiConfCategoryItem catItem)
        {
            catItem.belongTo = BiBelongTo.eSubFile;
            ChangeReleateAttr(catItem, 1);
        }

        protected void ChangeReleateAttr(BiConfCategoryItem catItem, int iInc)
        {
            if (_relateAttrs.ContainsKey(catItem.xmlCategoryItem._strCategoryname))
            {
                KeyValuePair<string, string> pair = _relateAttrs[catItem.xmlCategoryItem._strCategoryname];
                // Relies on _refFileItem having been set by OnFileSelectionChanged and on the file
                // having the counter's category and attribute.
                BiAttrType numAttr = _refFileItem.categoryList[pair.Key].attrList[pair.Value];
                int iNum = 0;
                // An invalid marker counts as zero, so the first added row sets the counter to 1;
                // otherwise the stored text is parsed, e.g. "3" plus 1 becomes "4".
                if (!numAttr.ToRawString().Contains(BiAttrType.s_strINVALID))
                {
                    iNum = int.Parse(numAttr.ToRawString());
                }
                iNum = iNum + iInc;
                numAttr.Value = iNum.ToString();
                numAttr.belongTo = BiBelongTo.eSubFile;
                catItem.belongTo = BiBelongTo.eSubFile;
                // Also writes the bound grid cell, if there is one, so the displayed count matches
                // the attribute.
                if (numAttr.refCell != null)
                {
                    numAttr.refCell.Value = iNum.ToString();
                }
            }
        }

        public virtual void OnUserDeletedRow(BiConfCategoryItem catItem)
        {
            ChangeReleateAttr(catItem, -1);
        }

        public virtual bool ShowOnCategoryList(BiConfCategoryItem pItem)
        {
            // Repeated categories are left out of the category list.
            return !pItem.xmlCategoryItem._bRepeat;
        }

        public bool IsReadOnly(BiConfCategoryItem catItem, BiAttrType attr)
        {
            // Compares the exact runtime type name, so only BiAttrStyle itself matches, not a type
            // derived from it.
            if (attr.GetType().Name == "BiAttrStyle")
            {
                return true;
            }
            foreach (KeyValuePair<string, string> pair in _relateAttrs.Values)
            {
                // A counter attribute is read-only because ChangeReleateAttr maintains it.
                if (catItem.xmlCategoryItem._strCategoryname == pair.Key
                   && attr.typeInfo.strAttrName == pair.Value)
                {
                    return true;
                }
            }
            
            return false;
        }

        public virtual void OnCellValueChanged(int iIndex, BiConfCategoryItem catItem, BiAttrType attr)
        {                
           
        }

        /// <summary>
        /// Matching is exact, so ".INI" or any other extension gets the plain base proxy, which has
        /// no counters.
        /// </summary>
        public static BiOperationProxy CreateOpProxy(string str)
        {
            BiOperationProxy proxy = null;
            switch (str)
            {
                case ".ini":
                    proxy = new BiIniOPProxy();
                    break;
                case ".pop":
                    proxy = new BiPopOPProxy();
                    break; 
                case ".cnd":
                    proxy = new BiCndOPProxy();
                    break;
                case ".css":
                    proxy = new BiCssOPProxy();
                    break;
                default:
                    proxy = new BiOperationProxy();
                    break;
            }
            return proxy;
        }
    }
}
