/*
 * Lets the user pick a skin template archive from a directory and turns it into the working skin.
 * InitTemplate sets path, extracts each archive whose extension matches a SkinType value into a
 * folder of the same base name, and lists the file names. Confirming copies the chosen extracted
 * folder into the working folder, backs up the archive, and passes the skin type and folder to the
 * main window through the proxy before calling InitBoard.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace BiSkinTool
{
    public class TemplateForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.ListBox listBox1;        
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        string selectedFile;
        /// <summary>
        /// Template directory set by InitTemplate; button1_Click builds both the extracted folder
        /// path and the archive path from it.
        /// </summary>
        private string path;
        
        private BiIniOPProxy _proxy;
        public TemplateForm(BiIniOPProxy proxy)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            _proxy = proxy;

        }
        //初始化模板目录文件
        public bool InitTemplate(string filepath)
        {
            // A null directory leaves the list empty and still returns true; false is returned
            // only when the directory holds no matching files.
            if (filepath != null)
            {
                this.path = filepath;
                ArrayList files = GetFiles(path);
                if (files.Count == 0)
                    return false;
                    string  p;
                    foreach(FileInfo fs in files)
                    {
                        p=fs.FullName;
                        // Each archive X.ext is extracted into a folder X beside it, which
                        // button1_Click later copies.
                        BackEdit.ExtractZip(p, p.Substring(0, p.LastIndexOf(".")));
                        listBox1.Items.Add(fs.Name);
                    }
                    if (listBox1.Items.Count > 0)
                    {
                        // Preselecting the first entry means confirming without picking still uses
                        // a template.
                        listBox1.SelectedIndex = 0;
                    }
            }
            return true;
        }
        //得到文件列表
        private ArrayList GetFiles(string dir)
        {
            ArrayList files = new ArrayList();
            // Any exception, such as a missing directory, stops the scan and returns whatever was
            // collected so far.
            try
            {
                string[] filesname = Directory.GetFiles(dir);
                Type t = typeof(SkinType);
                foreach (string file in filesname)
                {
                    foreach (FieldInfo fi in t.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {

                        // A file is kept when its extension, the text after the last '.', appears
                        // anywhere in the string value of a public static field of SkinType.
                        if (fi.GetValue(null).ToString().IndexOf(file.Substring(file.LastIndexOf(".") + 1)) > -1)
                        {
                            FileInfo ft = new FileInfo(file);
                            files.Add(ft);
                        }

                    }

                }

            }
            catch
            {

            }


            return files;
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new System.Drawing.Point(38, 66);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(204, 124);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(47, 227);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(167, 227);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // TemplateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox1);
            this.Name = "TemplateForm";
            this.ShowIcon = false;
            this.Text = "新建皮肤";
            this.Load += new System.EventHandler(this.TemplateForm_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
            if (listBox1.SelectedIndex != -1)
            {
                selectedFile = listBox1.SelectedItem.ToString();
                // cn is the file name without its extension, which names the folder InitTemplate
                // extracted it to.
                string cn = selectedFile.Substring(0, selectedFile.LastIndexOf("."));
                string templateDir = this.path + "\\" + cn;
                string workingFolder = AppDomain.CurrentDomain.BaseDirectory + BiConst.WorkingFolder;
                // Clearing the working folder first keeps files from an earlier skin out of the
                // copy.
                BiUtil.DeleteFolder(workingFolder);
                FileManager copyfils = new FileManager();
                copyfils.CopyFolder(templateDir, workingFolder);
                copyfils = null;
                string frm = this.path + "\\" + selectedFile;
                string to = AppDomain.CurrentDomain.BaseDirectory + BiConst.BackupFile;
                BiUtil.BackUp(frm, to);
                // The skin type keeps the leading dot, e.g. ".ext" for "blue.ext"; SkinDir is
                // assigned before InitBoard is called.
                this._proxy.Main.skinType = selectedFile.Substring(selectedFile.LastIndexOf("."));
                this._proxy.Main.SkinDir = workingFolder;
                this._proxy.Main.InitBoard();
            }
        }

        private void TemplateForm_Load(object sender, EventArgs e)
        {
            
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
       


 
    }
}
