/*
 * Base grid for editing configuration values. The constructor wires every grid event to a virtual
 * two-parameter handler that subclasses override. The shared cell-edit handler writes an edited
 * value back into the attribute held in the cell's Tag, then reports the row, the owning category
 * and the attribute to the proxy. Both subclasses keep the owning category in the first cell's Tag
 * and a model object in the row's Tag, and this handler relies on that.
 */
using System;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// BiDataGridView继承自DataGridView，提供通用的操作ini的数据视图
    /// </summary>
    public class BiDataGridView: DataGridView
    {
        protected BiDataGridView()
        {
            IniEventHandlers();
        }
        public virtual void Clean()
        {
            Rows.Clear();
        }
        /// <summary>
        /// Write-only; until it is set, cell edits are neither written back nor reported.
        /// </summary>
        public BiIniOPProxy refOpProxy
        {
            set
            {
                _refOpProxy = value;
            }
        }

        protected static DataGridViewColumn CreateColumn(BiXmlAttrItem attrItem)
        {
            DataGridViewColumn newCol = null;

            // Every data type falls to the default branch, so each attribute gets a plain text box
            // column.
            switch (attrItem.dataType)
            {
                default:
                    newCol = new DataGridViewTextBoxColumn();
                    break;
            }
            return newCol;
        }
        protected virtual void OnCellValueChanged(object sender, DataGridViewCellEventArgs args)
        {
            if (_refOpProxy == null)
                return;
            // Column 0 holds the category name and a negative row index is the header; the
            // untagged new-row placeholder is skipped next.
            if (args.ColumnIndex == 0 || args.RowIndex < 0)
                return;
            DataGridViewRow currentRow = Rows[args.RowIndex];
            if (currentRow.Tag == null)
                return;
            BiAttrType attrType = (BiAttrType)currentRow.Cells[args.ColumnIndex].Tag;
            BiConfCategoryItem conf = (BiConfCategoryItem)currentRow.Cells[0].Tag;
            string attrTypeInfo = attrType.typeInfo.ToString();
            if ((attrTypeInfo == "BACK_STYLE") || (attrTypeInfo == "FORE_STYLE"))
            {
                attrType.ToRawString();
                string refStyleName = Convert.ToString(currentRow.Cells[args.ColumnIndex].Value);
            }
            try
            {
                // An emptied cell is stored as the invalid marker in both the cell and the
                // attribute.
                if (currentRow.Cells[args.ColumnIndex].Value == null)
                {
                    currentRow.Cells[args.ColumnIndex].Value = BiAttrType.s_strINVALID;
                    attrType.Value = BiAttrType.s_strINVALID;
                }
                else
                {
                    attrType.Value = currentRow.Cells[args.ColumnIndex].Value.ToString();
                }
            }
            catch (ArgumentException)
            {
                // When the setter rejects the text with an ArgumentException, the attribute's
                // default value is restored and shown in the cell.
                attrType.Value = attrType.DefaultValue();
                currentRow.Cells[args.ColumnIndex].Value = attrType.ToString();
            }
            _refOpProxy.OnCellValueChanged(args.RowIndex, conf, attrType);
        }

        /// <summary>
        /// An attached handler, even an empty one, keeps DataGridView from showing its default
        /// error dialog for failed cell values.
        /// </summary>
        protected virtual void OnDataError(object sender, DataGridViewDataErrorEventArgs args)
        { }
        protected virtual void OnRowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs args)
        { }
        protected virtual void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs args)
        { }
        protected virtual void OnRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs args)
        { }
        protected virtual void OnSelectionChanged(object sender, EventArgs args)
        { }
        protected virtual void OnUserDeletedRow(object sender, DataGridViewRowEventArgs e)
        { }
        protected virtual void OnUserAddedRow(object sender, DataGridViewRowEventArgs e)
        { }
        /// <summary>
        /// This is called from the base constructor, so an override runs before the subclass
        /// constructor body.
        /// </summary>
        protected virtual void IniEventHandlers()
        {
            CellValueChanged += new DataGridViewCellEventHandler(OnCellValueChanged);
            DataError += new DataGridViewDataErrorEventHandler(OnDataError);
            RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(OnRowHeaderMouseClick);
            RowsAdded += new DataGridViewRowsAddedEventHandler(OnRowsAdded);
            RowsRemoved += new DataGridViewRowsRemovedEventHandler(OnRowsRemoved);
            SelectionChanged += new EventHandler(OnSelectionChanged);
            UserDeletedRow += new DataGridViewRowEventHandler(OnUserDeletedRow);
            UserAddedRow += new DataGridViewRowEventHandler(OnUserAddedRow);
        }
        protected BiIniOPProxy _refOpProxy;
    }
}
