using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// 图片合并: merges the chosen pictures, in list order, into name.png and name.til.
    /// </summary>
    public class ImgPackerForm : Form
    {
        private ListBox _files = new ListBox();
        private TextBox _folder = new TextBox();
        private TextBox _name = new TextBox();

        public ImgPackerForm()
        {
            Text = "图片合并";
            ClientSize = new Size(420, 330);
            StartPosition = FormStartPosition.CenterParent;
            _files.Bounds = new Rectangle(10, 10, 300, 200);
            _files.HorizontalScrollbar = true;
            Button add = new Button();
            add.Text = "添加图片";
            add.Bounds = new Rectangle(320, 10, 90, 25);
            add.Click += new EventHandler(OnAddClick);
            Button remove = new Button();
            remove.Text = "移除";
            remove.Bounds = new Rectangle(320, 40, 90, 25);
            remove.Click += new EventHandler(OnRemoveClick);
            Label folderLabel = new Label();
            folderLabel.Text = "输出目录：";
            folderLabel.Bounds = new Rectangle(10, 223, 70, 20);
            _folder.Bounds = new Rectangle(80, 220, 230, 21);
            Button browse = new Button();
            browse.Text = "浏览...";
            browse.Bounds = new Rectangle(320, 218, 90, 25);
            browse.Click += new EventHandler(OnBrowseClick);
            Label nameLabel = new Label();
            nameLabel.Text = "文件名：";
            nameLabel.Bounds = new Rectangle(10, 258, 70, 20);
            _name.Bounds = new Rectangle(80, 255, 230, 21);
            Button merge = new Button();
            merge.Text = "合并";
            merge.Bounds = new Rectangle(320, 290, 90, 25);
            merge.Click += new EventHandler(OnMergeClick);
            Controls.AddRange(new Control[] { _files, add, remove, folderLabel, _folder, browse, nameLabel, _name, merge });
            FormClosed += new FormClosedEventHandler(ImgPackerForm_FormClosed);
        }

        private void ImgPackerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainForm.mainForm.ChildCloseNotify(this);
        }

        private void OnRemoveClick(object sender, EventArgs e)
        {
            if (_files.SelectedIndex >= 0)
            {
                _files.Items.RemoveAt(_files.SelectedIndex);
            }
        }

        private void OnAddClick(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "*.png|*.png";
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _files.Items.AddRange(dialog.FileNames);
            }
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _folder.Text = dialog.SelectedPath;
            }
        }

        private void OnMergeClick(object sender, EventArgs e)
        {
            if (_files.Items.Count == 0 || _folder.Text == "" || _name.Text == "")
            {
                MessageBox.Show("请选择图片、输出目录并填写文件名。");
                return;
            }
            List<ImgSliceInfo> slices = new List<ImgSliceInfo>();
            foreach (string file in _files.Items)
            {
                ImgSliceInfo slice = new ImgSliceInfo();
                slice.img = PictureStyleControl.LoadImage(file);
                slice.name = Path.GetFileNameWithoutExtension(file);
                slice.imgIndex = slices.Count;
                slices.Add(slice);
            }
            new ImgPacker(null).ImportImgInfoList(slices, _folder.Text, _name.Text);
            MessageBox.Show("已生成 " + _name.Text + ".png 和 " + _name.Text + ".til。");
        }
    }
}
