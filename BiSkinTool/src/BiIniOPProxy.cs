/*
 * Links the ini property grid with the keyboard editor in both directions. Row additions,
 * deletions and cell edits pass through the base proxy and are then forwarded to the keyboard
 * control, while key selections and rectangle changes coming from the keyboard are written back
 * into the grid. Grid rows carry their BiConfCategoryItem in Tag, and the grid Tag holds the
 * BiXmlCategoryItem being shown; both are matched by reference. AfterLoad must run on a freshly
 * loaded file item so every KEY has a usable TOUCH_RECT before editing starts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;
using EditStyleLib;
using BiSkinTool.ToolBox;

namespace BiSkinTool
{
    /// <summary>
    /// Proxy for .ini files. The UI references are set through the properties and must be assigned
    /// before any handler runs.
    /// </summary>
    public class BiIniOPProxy:BiOperationProxy
    {
        private MainForm _main;
        private BiKeyboardControl _biKeyboardControl;
        private BiSkinListControl _biSkinListControl;
        private PropertiesControl _propertiesControl;
        private BiCustomBoxControl _backBox;
        private BiCustomBoxControl _keyPanelBox;
        private BiCustomBoxControl _candBox;
        private BiCustomBoxControl _listBox;
        private BiCustomBoxControl _buttonBackBox;
        private BiCustomBoxControl _buttonForeBox;
        private BiCustomBoxControl _buttonClickBox;
        private GroupPanel _groupPanel;
        private ScreenType _screenType;
        /// <summary>
        /// Last key passed to OnSelectKey, kept even when that key has no row in the grid.
        /// </summary>
        private BiConfCategoryItem _selectedKeyItem;
        /// <summary>
        /// Keys from the latest multi-selection; null means nothing is selected, and a row deletion
        /// resets it to null.
        /// </summary>
        private List<BiConfCategoryItem> _selectedKeyItems;
        private bool hasLoad = false;
        public BiIniOPProxy()
        {
            // Each entry pairs a category with PANEL and the attribute in PANEL that counts its
            // rows, e.g. KEY rows are counted by PANEL's KEY_NUM; TIP and OFFSET follow the same
            // pattern.
            _relateAttrs.Add("KEY", new KeyValuePair<string, string>("PANEL", "KEY_NUM"));
            _relateAttrs.Add("TIP", new KeyValuePair<string, string>("PANEL", "TIP_NUM"));
            _relateAttrs.Add("OFFSET", new KeyValuePair<string, string>("PANEL", "OFFSET_NUM"));
        }

        /// <summary>
        /// The base call runs first, so KEY_NUM is already updated when the keyboard receives the
        /// new key.
        /// </summary>
        public override void OnUserAddedRow(BiConfCategoryItem catItem)
        {
            base.OnUserAddedRow(catItem);
            // Only KEY rows are forwarded, so added TIP or OFFSET rows change the data through the
            // base call alone and do not reach the keyboard.
            if (catItem.xmlCategoryItem._strCategoryname == "KEY")
            {
                _biKeyboardControl.OnUserAddedRow(catItem);
            }
        }

        public override void OnUserDeletedRow(BiConfCategoryItem catItem)
        {
            // The base removal runs before the keyboard is told, matching the order used when a
            // row is added.
            base.OnUserDeletedRow(catItem);           
            if (catItem.xmlCategoryItem._strCategoryname == "KEY")
            {
                _biKeyboardControl.OnUserDeletedRow(catItem);
            }
            // The multi-selection is cleared because it may still hold the deleted row.
            SelectedKeyItems = null;
        }

        public override void OnCellValueChanged(int iIndex,BiConfCategoryItem catItem, BiAttrType attr)
        {
            // Both the attribute and its item are marked as belonging to the sub file before
            // forwarding; every edit is forwarded, whatever its category.
            attr.belongTo = BiBelongTo.eSubFile;
            catItem.belongTo = BiBelongTo.eSubFile;
            this.BiKeyboardControl.OnCellValueChanged(iIndex, catItem, attr);
        }

        /// <summary>
        /// The grid Tag is compared by reference. Rows are updated only while the grid shows this
        /// key's category.
        /// </summary>
        public void OnKeyViewRectChanged(BiConfCategoryItem keyItem)
        {
            if (_propertiesControl.dgvCats.Tag as BiXmlCategoryItem != keyItem.xmlCategoryItem)
            {
                return;
            }
            // Both rectangle columns are rewritten from the item's attributes, so the caller need
            // not say which one changed.
            OnRectValueChange(keyItem,"VIEW_RECT");
            OnRectValueChange(keyItem,"TOUCH_RECT");
        }

        /// <summary>
        /// Finds the column by name through its position, then writes the raw rect string into the
        /// key's row.
        /// </summary>
        private void OnRectValueChange(BiConfCategoryItem keyItem,string rect)
        {
            // The row lookup depends on the category check in OnKeyViewRectChanged, which ensures
            // the grid is showing this key's category.
            DataGridViewRow row = _propertiesControl.dgvCats.Rows[GetKeyRowIndex(keyItem)];
            // iCol counts columns until the name matches, e.g. with columns NAME, VIEW_RECT,
            // TOUCH_RECT, a search for VIEW_RECT stops at 1.
            int iCol = 0;
            foreach(DataGridViewColumn col in _propertiesControl.dgvCats.Columns)
            {
                if(col.Name == rect)
                {
                    break;
                }
                else
                {
                    iCol ++;
                }
            }
            
            // The raw string is written so the cell shows the same text form that is stored for
            // the attribute.
            row.Cells[iCol].Value = keyItem.attrList[rect].ToRawString();
        }

        /// <summary>
        /// A KEY whose TOUCH_RECT is invalid takes VIEW_RECT's raw value, so its touch area
        /// defaults to the visible area.
        /// </summary>
        public void AfterLoad(BiConfFileItem item)
        {
            // Every KEY item in the file is checked; other categories keep their TOUCH_RECT
            // untouched.
            List<BiConfCategoryItem> items = item.GetCatItemList("KEY");
            string strRect = "TOUCH_RECT";
            BiAttrType attr;
            foreach(BiConfCategoryItem catItem in items)
            {
                attr = catItem.attrList[strRect];
                // The check is a substring test on the raw text, so any value containing the
                // invalid marker counts as unset.
                if(attr.ToRawString().Contains(BiAttrType.s_strINVALID))
                {
                    // VIEW_RECT's text is copied once at load time; later edits to VIEW_RECT do
                    // not carry over to TOUCH_RECT.
                    attr.Value = catItem.attrList["VIEW_RECT"].ToRawString();
                }
            }
        }
        public override bool ShowOnCategoryList(BiConfCategoryItem pItem)
        {
            // Categories flagged _bRepeat are left out of the category list; only non-repeating
            // categories appear there.
            return !pItem.xmlCategoryItem._bRepeat;
        }
        
        public void OnSelectKeys(List<BiConfCategoryItem> keys)
        {
            // The list is stored as given, so a null argument clears the multi-selection.
            SelectedKeyItems = keys;
        }
        /// <summary>
        /// The key is remembered even when it has no grid row (-1). In that case the selection and
        /// scroll stay unchanged.
        /// </summary>
        public void OnSelectKey(BiConfCategoryItem keyItem)
        {
            _selectedKeyItem = keyItem;
            int index = GetKeyRowIndex(keyItem);
            if (index != -1)
            {
                // The old selection is cleared first so that only the chosen key's row stays
                // highlighted.
                this.PropertiesControl.dgvCats.ClearSelection();
                this.PropertiesControl.dgvCats.Rows[index].Selected = true;
                // Scrolling makes the selected row the first visible one, even when it was already
                // in view.
                this.PropertiesControl.dgvCats.FirstDisplayedScrollingRowIndex = index;
            }
        }

        /// <summary>
        /// Compares the row Tag by reference and returns -1 when no row holds the key.
        /// </summary>
        private int GetKeyRowIndex(BiConfCategoryItem keyItem)
        {
            int iIndex = 0;
            // The index counts every row in enumeration order, so the result can be used directly
            // with Rows[index].
            foreach (DataGridViewRow row in PropertiesControl.dgvCats.Rows)
            {
                BiConfCategoryItem item =row.Tag as BiConfCategoryItem;
                if (item == keyItem)
                {
                    return iIndex;
                }
                iIndex++;
            }
            return -1;
        }
        public BiKeyboardControl BiKeyboardControl
        {
            get
            {
                return _biKeyboardControl;
            }
            set
            {
                _biKeyboardControl = value;
            }
        }

        public BiSkinListControl biSkinListControl
        {
            get
            {
                return _biSkinListControl;
            }
            set
            {
                _biSkinListControl = value;
            }
        }

        public BiCustomBoxControl BackBox
        {
            get
            {
                return _backBox;
            }
            set
            {
                _backBox = value;
            }
        }

        public GroupPanel GroupPanel
        {
            get { return _groupPanel; }
            set { _groupPanel = value; }
        }

        public MainForm Main
        {
            get
            {
                return _main;
            }
            set
            {
                _main = value;
            }
        }
        public PropertiesControl PropertiesControl
        {
            get
            {
                return _propertiesControl;
            }
            set
            {
                _propertiesControl = value;
            }
        }
        public BiCustomBoxControl KeyPanelBox
        {
            get
            {
                return _keyPanelBox;
            }
            set
            {
                _keyPanelBox = value;
            }
        }
        public BiCustomBoxControl CandBox
        {
            get
            {
                return _candBox;
            }
            set
            {
                _candBox = value;
            }
        }
        public BiCustomBoxControl ListBox
        {
            get
            {
                return _listBox;
            }
            set
            {
                _listBox = value;
            }
        }
        public BiCustomBoxControl ButtonBackBox
        {
            get { return _buttonBackBox; }
            set { _buttonBackBox = value; }
        }
        public BiCustomBoxControl ButtonForeBox
        {
            get { return _buttonForeBox; }
            set { _buttonForeBox = value; }
        }
        public BiCustomBoxControl ButtonClickBox
        {
            get { return _buttonClickBox; }
            set { _buttonClickBox = value; }
        }
        public ScreenType ScreenType
        {
            get { return _screenType; }
            set { _screenType = value; }
        }
        public List<BiConfCategoryItem> SelectedKeyItems
        {
            get
            {
                return _selectedKeyItems;
            }
            set
            {
                _selectedKeyItems = value;
            }
        }
        public bool HasLoad
        {
            get
            {
                return hasLoad;
            }
            set
            {
                hasLoad = value;
            }
        }
    }
}
