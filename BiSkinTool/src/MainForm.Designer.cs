#region using namespaces

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using BiSkinTool.ToolBox;
using BiSkinTool.UI;

#endregion using namespaces

namespace BiSkinTool
{
    public partial class MainForm : Form
    {
        #region Windows Form Designer

        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem 工具ToolStripMenuItem;
        private ToolStripMenuItem 编辑ToolStripMenuItem;
        private ToolStripMenuItem 帮助HToolStripMenuItem;
        private ToolStripMenuItem 新建皮肤ToolStripMenuItem;
        private ToolStripMenuItem 导入ToolStripMenuItem;
        private ToolStripMenuItem 导出ToolStripMenuItem;
        private ToolStripMenuItem 退出ToolStripMenuItem;
        private OpenFileDialog openFileDialog1;
        private BiSkinListControl biSkinListControl;
        private ToolStripMenuItem 保存ToolStripMenuItem;
        private ToolStripMenuItem 重置ToolStripMenuItem;
        private ToolStripMenuItem 重置到最初ToolStripMenuItem;
        private TextBox textBox1;
        private Button button1;
        private GroupPanel groupPanel1;
        private PropertiesControl propertiesControl1;
        private ToolStripMenuItem 图片合并ToolStripMenuItem;
        private ToolStripMenuItem 关于ToolStripMenuItem;
        private ToolStripMenuItem 反馈问题ToolStripMenuItem;
        private ToolStripMenuItem 检查更新ToolStripMenuItem;
        private void InitializeComponent()
        {
            BiConfMgr confMgr = new BiConfMgr();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新建皮肤ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导入ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.编辑ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.保存ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.重置到最初ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.图片合并ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助HToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.反馈问题ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesControl1 = new PropertiesControl();
            this.groupPanel1 = new BiSkinTool.ToolBox.GroupPanel();
            this.biSkinListControl = new BiSkinListControl();
            this.biKeyboardControl = new BiKeyboardControl();
            this.检查更新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.工具ToolStripMenuItem,
            this.编辑ToolStripMenuItem,
            this.帮助HToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1200, 25);
            this.menuStrip1.TabIndex = 2;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 工具ToolStripMenuItem
            // 
            this.工具ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建皮肤ToolStripMenuItem,
            this.导入ToolStripMenuItem,
            this.导出ToolStripMenuItem,
            this.退出ToolStripMenuItem});
            this.工具ToolStripMenuItem.Name = "工具ToolStripMenuItem";
            this.工具ToolStripMenuItem.Size = new System.Drawing.Size(59, 21);
            this.工具ToolStripMenuItem.Text = "工具(T)";
            // 
            // 新建皮肤ToolStripMenuItem
            // 
            this.新建皮肤ToolStripMenuItem.Name = "新建皮肤ToolStripMenuItem";
            this.新建皮肤ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.新建皮肤ToolStripMenuItem.Text = "新建皮肤";
            this.新建皮肤ToolStripMenuItem.Click += new System.EventHandler(this.新建皮肤ToolStripMenuItem_Click);
            // 
            // 导入ToolStripMenuItem
            // 
            this.导入ToolStripMenuItem.Name = "导入ToolStripMenuItem";
            this.导入ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.导入ToolStripMenuItem.Text = "导入皮肤";
            this.导入ToolStripMenuItem.Click += new System.EventHandler(this.导入ToolStripMenuItem_Click);
            // 
            // 导出ToolStripMenuItem
            // 
            this.导出ToolStripMenuItem.Name = "导出ToolStripMenuItem";
            this.导出ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.导出ToolStripMenuItem.Text = "导出皮肤";
            this.导出ToolStripMenuItem.Click += new System.EventHandler(this.导出ToolStripMenuItem_Click);
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            this.退出ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.退出ToolStripMenuItem.Text = "退出";
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // 编辑ToolStripMenuItem
            // 
            this.编辑ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.保存ToolStripMenuItem,
            this.重置ToolStripMenuItem,
            this.重置到最初ToolStripMenuItem,
            this.图片合并ToolStripMenuItem});
            this.编辑ToolStripMenuItem.Name = "编辑ToolStripMenuItem";
            this.编辑ToolStripMenuItem.Size = new System.Drawing.Size(59, 21);
            this.编辑ToolStripMenuItem.Text = "编辑(E)";
            // 
            // 保存ToolStripMenuItem
            // 
            this.保存ToolStripMenuItem.Name = "保存ToolStripMenuItem";
            this.保存ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.保存ToolStripMenuItem.Text = "保存";
            this.保存ToolStripMenuItem.Click += new System.EventHandler(this.保存ToolStripMenuItem_Click);
            // 
            // 重置ToolStripMenuItem
            // 
            this.重置ToolStripMenuItem.Name = "重置ToolStripMenuItem";
            this.重置ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.重置ToolStripMenuItem.Text = "重置到上一次保存";
            this.重置ToolStripMenuItem.Click += new System.EventHandler(this.重置ToolStripMenuItem_Click);
            // 
            // 重置到最初ToolStripMenuItem
            // 
            this.重置到最初ToolStripMenuItem.Name = "重置到最初ToolStripMenuItem";
            this.重置到最初ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.重置到最初ToolStripMenuItem.Text = "重置到最初";
            this.重置到最初ToolStripMenuItem.Click += new System.EventHandler(this.重置到最初ToolStripMenuItem_Click);
            // 
            // 图片合并ToolStripMenuItem
            // 
            this.图片合并ToolStripMenuItem.Name = "图片合并ToolStripMenuItem";
            this.图片合并ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.图片合并ToolStripMenuItem.Text = "图片合并";
            this.图片合并ToolStripMenuItem.Click += new System.EventHandler(this.图片合并ToolStripMenuItem_Click);
            // 
            // 帮助HToolStripMenuItem
            // 
            this.帮助HToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关于ToolStripMenuItem,
            this.反馈问题ToolStripMenuItem,
            this.检查更新ToolStripMenuItem});
            this.帮助HToolStripMenuItem.Name = "帮助HToolStripMenuItem";
            this.帮助HToolStripMenuItem.Size = new System.Drawing.Size(61, 21);
            this.帮助HToolStripMenuItem.Text = "帮助(H)";
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.关于ToolStripMenuItem.Text = "关于";
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(0, 0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(100, 21);
            this.textBox1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            // 
            // 反馈问题ToolStripMenuItem
            // 
            this.反馈问题ToolStripMenuItem.Name = "反馈问题ToolStripMenuItem";
            this.反馈问题ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.反馈问题ToolStripMenuItem.Text = "反馈问题";
            this.反馈问题ToolStripMenuItem.Click += new System.EventHandler(this.反馈问题ToolStripMenuItem_Click);
            // 
            // propertiesControl1
            // 
            this.propertiesControl1.Location = new System.Drawing.Point(0, 478);
            this.propertiesControl1.Name = "propertiesControl1";
            this.propertiesControl1.Proxy = null;
            this.propertiesControl1.Size = new System.Drawing.Size(1058, 174);
            this.propertiesControl1.TabIndex = 8;
            // 
            // groupPanel1
            // 
            this.groupPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.CloseImage = null;
            this.groupPanel1.ColorLeft = System.Drawing.Color.Empty;
            this.groupPanel1.ColorRight = System.Drawing.Color.Empty;
            this.groupPanel1.HotTrack = true;
            this.groupPanel1.HotTrackColor = System.Drawing.Color.Black;
            this.groupPanel1.IBorderStyle = System.Windows.Forms.BorderStyle.None;
            this.groupPanel1.ImageList = null;
            this.groupPanel1.LabelMaxLenght = 32767;
            this.groupPanel1.Location = new System.Drawing.Point(952, 28);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.OpenImage = null;
            this.groupPanel1.SelectedIndex = -1;
            this.groupPanel1.Size = new System.Drawing.Size(248, 376);
            this.groupPanel1.TabHeight = 20;
            this.groupPanel1.TabIndex = 7;
            this.groupPanel1.TransparentColor = System.Drawing.Color.Empty;
            // 
            // biSkinListControl
            // 
            this.biSkinListControl.Location = new System.Drawing.Point(0, 28);
            this.biSkinListControl.Name = "biSkinListControl";
            this.biSkinListControl.refOpProxy = null;
            this.biSkinListControl.Size = new System.Drawing.Size(145, 359);
            this.biSkinListControl.TabIndex = 3;
            this.biSkinListControl.Load += new System.EventHandler(this.biSkinListControl_Load);
            // 
            // biKeyboardControl
            // 
            this.biKeyboardControl.AutoScroll = true;
            this.biKeyboardControl.BackColor = System.Drawing.Color.Transparent;
            this.biKeyboardControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.biKeyboardControl.candFileItem = null;
            confMgr.confDir = null;
            confMgr.landConfFileList = null;
            confMgr.portConfFileList = null;
            this.biKeyboardControl.confMgr = confMgr;
            this.biKeyboardControl.Location = new System.Drawing.Point(144, 28);
            this.biKeyboardControl.Name = "biKeyboardControl";
            this.biKeyboardControl.refFileItem = null;
            this.biKeyboardControl.Size = new System.Drawing.Size(800, 444);
            this.biKeyboardControl.TabIndex = 1;
            // 
            // 检查更新ToolStripMenuItem
            // 
            this.检查更新ToolStripMenuItem.Name = "检查更新ToolStripMenuItem";
            this.检查更新ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.检查更新ToolStripMenuItem.Text = "检查更新";
            this.检查更新ToolStripMenuItem.Click += new System.EventHandler(this.检查更新ToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 774);
            this.Controls.Add(this.propertiesControl1);
            this.Controls.Add(this.groupPanel1);
            this.Controls.Add(this.biSkinListControl);
            this.Controls.Add(this.biKeyboardControl);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "百度手机输入法皮肤工具";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer

        /// <summary>
        /// clean project resources
        /// </summary>
        /// <param name="disposing">true if dispose managed resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
