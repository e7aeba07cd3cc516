/*
 * Lists every category of one repeated kind, one row each: a read-only name column followed by one
 * column per attribute the XML definition declares. UpdateInfo rebuilds the columns and rows. When
 * the user types into the new-row placeholder, OnRowsAdded creates a numbered category in the file
 * and swaps the default row for a fully built one. A deleted row removes its category from the
 * file. Each change is reported to the proxy.
 */
using System.Collections.Generic;
using System.Windows.Forms;
namespace BiSkinTool
{
    public class BiCategoryDataGridView : BiDataGridView
    {
        public void UpdateInfo(BiConfFileItem confFileItem, BiCatItemList catItems)
        {
            this.Tag = catItems.xmlCat;
            this.Clean();
            InitColumn();
            foreach (BiConfCategoryItem cat in catItems.catList)
            {
                AddCategoryItem(cat);
            }
            // The file item is assigned only after the rows are added, so OnRowsAdded ignores them
            // while it is still null.
            this._confFileItem = confFileItem;
        }
        public override void Clean()
        {
            _confFileItem = null;
            base.Clean();
        }
        private void AddCategoryItem(BiConfCategoryItem catItem)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Cells.Add(new DataGridViewTextBoxCell());
            for (int colIndex = 1; colIndex < this.Columns.Count; ++colIndex)
            {
                string attrName = ((BiXmlAttrItem)Columns[colIndex].Tag).strAttrName;
                // Cells are matched to columns by attribute name, so the cell order follows the
                // column order that InitColumn set.
                BiAttrType attrType = catItem.attrList[attrName];
                row.Cells.Add(attrType.CreateCell());
            }
            // The row gets its Tag before Rows.Add, so the RowsAdded handler sees a tagged row and
            // returns early instead of creating another category.
            SetRowInfo(row, catItem);
            Rows.Add(row);
        }
        private void InitColumn()
        {
            this.Columns.Clear();
            DataGridViewColumn newCol = new DataGridViewTextBoxColumn();
            newCol.Tag = this.Tag;
            newCol.HeaderText = "名  称";
            newCol.Name = "名  称";
            newCol.Resizable = DataGridViewTriState.True;
            this.Columns.Add(newCol);
            newCol.ReadOnly = true;
            newCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

            BiXmlCategoryItem cat = this.Tag as BiXmlCategoryItem;
            foreach (BiXmlAttrItem attr in cat._items.Values)
            {
                newCol = BiDataGridView.CreateColumn(attr);
                newCol.Tag = attr;
                newCol.HeaderText = attr.strAttrName;
                newCol.Name = attr.strAttrName;
                newCol.Resizable = DataGridViewTriState.True;
                this.Columns.Add(newCol);
                newCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }
        private void SetRowInfo(DataGridViewRow row, BiConfCategoryItem item)
        {
            row.Tag = item;
            row.Cells[0].Tag = item;
            row.Cells[0].Value = item.categoryName;
            row.Cells[0].ReadOnly = true;
        }

        protected override void OnRowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs args)
        {
            _refOpProxy.OnRowHeaderMouseClick(this.Rows[args.RowIndex].Tag as BiConfCategoryItem);
        }
        protected override void OnUserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row.Tag == null)
                return;
            BiConfCategoryItem item = (BiConfCategoryItem)e.Row.Tag;
            // The category is removed by name from the file's category list before the proxy is
            // told; placeholder rows carry no category and are skipped above.
            this._confFileItem.categoryList.Remove(item.categoryName);
            _refOpProxy.OnUserDeletedRow(item);
        }
        protected override void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs args)
        {
            if (_confFileItem == null || args.RowIndex < 0)
                return;
            int curRowIndex = args.RowIndex;
            DataGridViewRow currentRow = Rows[curRowIndex];
            if (currentRow.Tag != null)
                return;
            // A null Tag on the added row marks the new placeholder that the grid adds once the
            // user starts editing. The row just above it is taken as the default row to replace.
            curRowIndex = args.RowIndex - 1;
            currentRow = Rows[curRowIndex];

            //设置[categoryName+Number] 并更新categoryList
            string categoryName = this.Tag.ToString();
            // The name is the tag's text plus its repeat count plus one; for example, tag text
            // "Item" with a count of 2 gives "Item3".
            categoryName += (_confFileItem.mapRepeatInfo[categoryName] + 1).ToString();
            BiConfCategoryItem newItem = _confFileItem.AddCategoryItem(categoryName, _confFileItem.styleList);

            //移除默认行,插入新行
            this.Rows.Remove(currentRow);
            this.AddCategoryItem(newItem);
            _refOpProxy.OnUserAddedRow(newItem);
        }

        private BiConfFileItem _confFileItem;
    }
}
