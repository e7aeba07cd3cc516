/*
 * Lists a file's categories and, on selection, fills and shows one of the parent
 * PropertiesControl's two grids. A single category goes to the attribute grid, and a group of
 * repeated categories goes to the category grid. UpdateInfo rebuilds the list with the repeated
 * groups placed first. Selecting an item drives the rest through SelectedIndexChanged.
 */
using System;
using System.Windows.Forms;

namespace BiSkinTool
{
    public class BiCategoryListBox : ListBox
    {

        public BiCategoryListBox()
        {
            this.SelectedIndexChanged += new EventHandler(BiCategoryListBox_SelectedIndexChanged);
        }
        private void BiCategoryListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.SelectedIndex == -1)
                return;
            BiConfCategoryItem catItem = null;
            BiDataGridView newVisible = null;
            if (Items[SelectedIndex] is BiConfCategoryItem)
            {
                catItem = (BiConfCategoryItem)Items[SelectedIndex];
                propertiesControl.dgAttrList.UpdateInfo(catItem);
                newVisible = propertiesControl.dgAttrList;
            }
            else
            {
                BiCatItemList catItems = Items[SelectedIndex] as BiCatItemList;
                newVisible = propertiesControl.dgvCats;
                propertiesControl.dgvCats.UpdateInfo(_fileItem, catItems);
            }
            // The visible grid is swapped only when the needed grid changes; _visibleView
            // remembers which one is currently shown.
            if (newVisible != _visibleView)
            {
                if (_visibleView != null)
                    _visibleView.Visible = false;
                _visibleView = newVisible;
                newVisible.Visible = true;
                newVisible.BringToFront();
            }
        }
        /// <summary>
        /// 回收资源
        /// </summary>
        public void Clean()
        {
            _fileItem = null;
            propertiesControl.dgAttrList.Clean();
            propertiesControl.dgvCats.Clean();
            Items.Clear();
        }
        public void AddCategoryItem(string str)
        {
            // Needs UpdateInfo to have stored a file item first. The new name is the given text
            // plus its repeat count plus one. Selecting the new entry shows its attributes before
            // the proxy is told.
            str += (_fileItem.mapRepeatInfo[str] + 1).ToString();
            BiConfCategoryItem item = _fileItem.AddCategoryItem(str, _fileItem.styleList);
            item.belongTo = BiBelongTo.eSubFile;
            Items.Add(item);
            this.SelectedIndex = Items.Count - 1;
            propertiesControl.Proxy.OnUserAddedRow(item);
        }
        protected PropertiesControl propertiesControl
        {
            get
            {
                // This is null unless the list box sits directly in a PropertiesControl, and every
                // handler here goes through it.
                return this.Parent as PropertiesControl;
            }
        }
        public void UpdateInfo(BiConfFileItem item)
        {
            Clean();
            _fileItem = item;
            if (_fileItem == null)
                return;
            AddRepeatCategories(item);
            foreach (BiConfCategoryItem i in item.categoryList.Values)
            {
                // Categories the proxy rejects stay in the file but are not listed.
                if (!propertiesControl.Proxy.ShowOnCategoryList(i))
                    continue;
                Items.Add(i);
            }
            if (Items.Count == 0)
                return;
            this.SelectedIndex = 0;
        }
        public BiConfFileItem _fileItem;
        private void AddRepeatCategories(BiConfFileItem item)
        {
            // For .ini files a KEY group always comes first. The loop skips the KEY name, so a
            // repeated KEY category never gets a second group.
            if (item.xmlFileItem._strExt == ".ini")
                Items.Add(new BiCatItemList(item, "KEY"));
            foreach (BiXmlCategoryItem cat in item.xmlCategoryItemList.Values)
            {
                if (cat._bRepeat && cat._strCategoryname != "KEY")
                    Items.Add(new BiCatItemList(item, cat._strCategoryname));
            }
        }

        private BiDataGridView _visibleView;
    }
}
