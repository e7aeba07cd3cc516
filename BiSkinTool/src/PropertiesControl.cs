using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// The bottom panel: the chosen file's categories on the left, and beside them the attribute
    /// grid of a single category or the table of a repeated one.
    /// </summary>
    public class PropertiesControl : UserControl
    {
        private BiIniOPProxy _proxy;
        public BiCategoryListBox categoryListBox = new BiCategoryListBox();
        public BiCategoryDataGridView dgvCats = new BiCategoryDataGridView();
        public BiAttrDataGridView dgAttrList = new BiAttrDataGridView();

        public PropertiesControl()
        {
            categoryListBox.IntegralHeight = false;
            categoryListBox.Width = 145;
            categoryListBox.Dock = DockStyle.Left;
            dgvCats.Dock = DockStyle.Fill;
            dgAttrList.Dock = DockStyle.Fill;
            dgAttrList.Columns.Add("name", "属  性");
            dgAttrList.Columns.Add("value", "值");
            dgAttrList.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dgAttrList.RowHeadersVisible = false;
            dgvCats.AllowUserToAddRows = true;
            dgvCats.AllowUserToDeleteRows = true;
            dgvCats.Visible = false;
            dgAttrList.Visible = false;
            Controls.Add(dgvCats);
            Controls.Add(dgAttrList);
            Controls.Add(categoryListBox);
        }

        public BiIniOPProxy Proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }

        public BiCategoryDataGridView DgvCats
        {
            get { return dgvCats; }
        }

        /// <summary>
        /// Fills the form's width: the list docked left, the grids beside it.
        /// </summary>
        public void SetSize()
        {
            if (Parent != null)
            {
                Width = Parent.ClientSize.Width;
            }
        }
    }
}
