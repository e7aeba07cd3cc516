/*
 * Shows one category's attributes as two-column rows, a read-only type label and a value cell, and
 * stays disabled and empty until UpdateInfo is given a category.
 */
using System.Windows.Forms;

namespace BiSkinTool
{
    public class BiAttrDataGridView : BiDataGridView
    {

        public BiAttrDataGridView()
        {
        }
        public override void Clean()
        {
            _confCategoryItem = null;
            this.Enabled = false;
            base.Clean();
        }
        public void UpdateInfo(BiConfCategoryItem item)
        {
            // Clean sets the stored category to null, so it has to run before the new item is
            // stored; a null item leaves the grid disabled and empty.
            Clean();
            _confCategoryItem = item;
            if (item == null)
                return;
            this.Enabled = true;
            foreach (BiAttrType i in item.attrList.Values)
            {
                AddAttrItem(i);
            }
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
        }
        protected void AddAttrItem(BiAttrType attrItem)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Tag = attrItem;
            DataGridViewTextBoxCell typeNameCell = new DataGridViewTextBoxCell();
            typeNameCell.Tag = _confCategoryItem;
            typeNameCell.Value = attrItem.typeInfo;
            row.Cells.Add(typeNameCell);
            typeNameCell.ReadOnly = true;
            DataGridViewCell valueCell = attrItem.CreateCell();
            row.Cells.Add(valueCell);
            // Whether a value can be edited is decided by the proxy, which must be assigned before
            // UpdateInfo runs.
            valueCell.ReadOnly = _refOpProxy.IsReadOnly(_confCategoryItem, attrItem);
            Rows.Add(row);
        }
        protected BiConfCategoryItem _confCategoryItem;
    }
}
