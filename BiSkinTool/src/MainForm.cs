/*
 * Edits a skin package. ImportBds extracts a chosen .bds, .bdi or .zip into a working folder under
 * the executable's directory, keeps a backup copy and records the skin type from the extension.
 * The keyboard preview, file list, tabbed style boxes and properties panel all share one
 * BiIniOPProxy. InitBoard reloads every view from _skinDir and sets the proxy's HasLoad flag,
 * which the save, reset and export commands check first. Export saves, renders a thumbnail or
 * restores backed-up bdi images, renames the skin in Info.txt and zips the folder. Layout is
 * computed once at construction and again on each resize, and a background update check starts
 * when the form loads.
 */
#region using namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using BiSkinTool.ToolBox;
using BiSkinTool.util;
using BiSkinTool.UI;
using TabPage = BiSkinTool.ToolBox.TabPage;

#endregion using namespaces

namespace BiSkinTool
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Assigned in the constructor, giving static access to the most recently constructed form.
        /// </summary>
        public static MainForm mainForm;

        #region Global variables

        /// <summary>
        /// Folder the views load from and save to: the working folder itself, or its "skin"
        /// subfolder for .bdi packages; InitBoard falls back to the working folder when this is
        /// null.
        /// </summary>
        private string _skinDir;
        /// <summary>
        /// The extension, dot included, of the last imported package: ".bds", ".bdi" or ".zip"; it
        /// picks the export filter and whether bdi images are backed up and restored.
        /// </summary>
        private string _skinType;
        /// <summary>
        /// The path fields below are built by plain string concatenation onto this folder, not
        /// Path.Combine, so the BiConst values must join correctly as written.
        /// </summary>
        private string _ExecutorFolder;
        private string _BackupFile;
        private string _TemplateFolder;
        private string _WorkingFolder;
        /// <summary>
        /// Chosen in the export dialog before Save and Export run; UpdateInfoTxt derives the skin
        /// name from it and the zip is written here.
        /// </summary>
        private string _destFile;
        /// <summary>
        /// Each of these seven boxes is registered with the proxy in the constructor and placed on
        /// its own tab page in LoadGroupPanel.
        /// </summary>
        private BiCustomBoxControl backGroud;
        private BiCustomBoxControl keyPanelBox;
        private BiCustomBoxControl candBox;
        private BiCustomBoxControl listBox;
        private BiCustomBoxControl buttonBackBox;
        private BiCustomBoxControl buttonForeBox;
        private BiCustomBoxControl buttonClickBox;
        /// <summary>
        /// The single operation proxy that RenderProxy hands to every box, grid and list so they
        /// all act on the same loaded skin.
        /// </summary>
        private BiIniOPProxy _proxy;
        /// <summary>
        /// Kept between menu clicks so the same packer dialog is reused; ChildCloseNotify clears
        /// it.
        /// </summary>
        private ImgPackerForm _imgPackerForm;
        private BackgroundWorker m_BackgroundWorker;

        /// <summary>
        /// Declared here but created and placed by InitializeComponent.
        /// </summary>
        private BiKeyboardControl biKeyboardControl;
        #endregion Global variables

        public string SkinDir
        {
            get { return _skinDir; }
            set { _skinDir = value; }
        }

        public string skinType
        {
            set { _skinType = value; }
            get { return _skinType; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
            // Must run first: every later step reads controls and sizes that InitializeComponent
            // creates.
            InitializeComponent();
            mainForm = this;
            BiConfMgr.IniTypeInfo();
            // Lays out the panes from their designer sizes before the resize handler is attached.
            SetClientSize();
            this._ExecutorFolder = AppDomain.CurrentDomain.BaseDirectory;
            this._BackupFile = _ExecutorFolder + BiConst.BackupFile;
            this._TemplateFolder = _ExecutorFolder + BiConst.TemplateFolder;
            this._WorkingFolder = _ExecutorFolder + BiConst.WorkingFolder;
            
            // CreateOpProxy returns the base type; the cast throws InvalidCastException if ".ini"
            // yields any other proxy type.
            this._proxy = (BiIniOPProxy)BiOperationProxy.CreateOpProxy(".ini");
            _proxy.Main = this;
            this.backGroud = new BiCustomBoxControl(new BackGroundControl());
            _proxy.BackBox = backGroud;

            this.keyPanelBox = new BiCustomBoxControl(new PictureStyleControl(), true);
            _proxy.KeyPanelBox = keyPanelBox;

            this.candBox = new BiCustomBoxControl(new PictureStyleControl(), true);
            _proxy.CandBox = candBox;

            this.listBox = new BiCustomBoxControl(new PictureStyleControl(), true);
            _proxy.ListBox = listBox;

            this.buttonBackBox = new BiCustomBoxControl(new PictureStyleControl(), true);
            _proxy.ButtonBackBox = buttonBackBox;

            // buttonForeBox is the only PictureStyleControl box built with false as the second
            // argument; the other five pass true.
            this.buttonForeBox = new BiCustomBoxControl(new PictureStyleControl(), false);
            _proxy.ButtonForeBox = buttonForeBox;

            this.buttonClickBox = new BiCustomBoxControl(new PictureStyleControl(), true);
            _proxy.ButtonClickBox = buttonClickBox;
            
            // Hands the proxy references to the views so proxy operations can update them
            // directly.
            _proxy.BiKeyboardControl = biKeyboardControl;
            _proxy.biSkinListControl = biSkinListControl;

            _proxy.GroupPanel = groupPanel1;
            _proxy.PropertiesControl = propertiesControl1;

            // RenderProxy repeats these assignments and also reaches the properties grids, after
            // each skin load.
            propertiesControl1.Proxy = _proxy;

            biSkinListControl.refOpProxy = _proxy;

            // Attached after SetClientSize, so the ClientSize change made during construction does
            // not run the resize layout.
            this.SizeChanged += new System.EventHandler(this.MainForm_SizeChanged);

            // The Icon constructor throws if this file is missing beside the executable, and
            // construction fails.
            System.Drawing.Icon icon = new Icon(Path.Combine(_ExecutorFolder, "res/icon/32_32.ico"));
            this.Icon = icon;

            this.DragEnter += new DragEventHandler(bds_DragEnter);
            this.DragDrop += new DragEventHandler(bds_DragDrop);
            this.AllowDrop = true;
        }

        private void bds_DragEnter(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only file drops get the Copy effect; any other data keeps the default None, so it
            // cannot be dropped.
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
            }

        }

        private void bds_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                // Anything other than exactly one dropped item is ignored without a message.
                System.Array droppedFiles = e.Data.GetData(DataFormats.FileDrop, false) as System.Array;
                if (droppedFiles.Length != 1)
                {
                    return;
                }

                String strFileName = (String)droppedFiles.GetValue(0);
                // A dropped directory fails File.Exists and is ignored as well.
                if (File.Exists(strFileName) == false)
                {
                    return;
                }

                ImportBds(strFileName);
            }
            catch (System.Exception es)
            {
                // Errors raised while importing are reported through handleException instead of
                // escaping the event handler.
                BiUtil.handleException(es);
            }
        }

        private void MainForm_SizeChanged(System.Object sender, System.EventArgs e)
        {
            int keyBoardWidth;
            int keyBoardHeith;
            {
                Size s = this.ClientSize;
                // With the designer sizes after SetClientSize (client 1193 wide, panel 248,
                // keyboard at X 145) the width is 1193 - 248 - 145 = 800; the height is 643 - 174
                // - 25 = 444.
                keyBoardWidth = s.Width - groupPanel1.Size.Width - biKeyboardControl.Bounds.X;
                keyBoardHeith = this.ClientSize.Height - propertiesControl1.Height - menuStrip1.Height;
                biKeyboardControl.Width = keyBoardWidth;
                biKeyboardControl.Height = keyBoardHeith;
                // 调整右边工具箱
                Rectangle r = groupPanel1.Bounds;
                // The group panel moves to the keyboard's right edge just under the menu; its own
                // size never changes.
                r.X = biKeyboardControl.Bounds.X + keyBoardWidth;

                r.Y = menuStrip1.Height;
                r.Width = groupPanel1.Width;
                r.Height = groupPanel1.Bounds.Height;
                groupPanel1.Bounds = r;
                Rectangle propertiesBds = propertiesControl1.Bounds;
                // The properties panel sits 5 pixels below the keyboard, then SetSize lets it
                // adjust to its new bounds.
                propertiesBds.Y = biKeyboardControl.Bounds.Y + biKeyboardControl.Bounds.Height + 5;
                propertiesControl1.Bounds = propertiesBds;
                propertiesControl1.SetSize();
            }
        }

        /// <summary>
        /// Places file list, keyboard and group panel left to right under the menu and sizes the
        /// client area to hold them plus the properties panel.
        /// </summary>
        void SetClientSize()
        {
            Rectangle biSkinListCtrlBds = biSkinListControl.Bounds;
            biSkinListCtrlBds.X = 0;
            biSkinListCtrlBds.Y = menuStrip1.Height;
            biSkinListCtrlBds.Width = biSkinListControl.Width;
            int listControlHeight = biSkinListControl.Bounds.Height;
            biSkinListCtrlBds.Height = (listControlHeight);
            biSkinListControl.Bounds = biSkinListCtrlBds;

            Rectangle keyboardBds = biKeyboardControl.Bounds;
            keyboardBds.X = biSkinListControl.Bounds.Width;
            keyboardBds.Y = menuStrip1.Height;
            keyboardBds.Width = biKeyboardControl.Width;
            keyboardBds.Height = (biKeyboardControl.Bounds.Height);
            biKeyboardControl.Bounds = keyboardBds;

            Rectangle groupBds = groupPanel1.Bounds;
            groupBds.X = biSkinListControl.Bounds.Width + biKeyboardControl.Bounds.Width;
            groupBds.Y = menuStrip1.Height;
            groupBds.Width = groupPanel1.Width;
            groupBds.Height = (groupPanel1.Bounds.Height);
            groupPanel1.Bounds = groupBds;

            // Designer heights 359, 444 and 376 give 444, so the client becomes 145 + 800 + 248 =
            // 1193 wide and 25 + 444 + 174 = 643 high.
            int height = Math.Max(Math.Max(biSkinListControl.Size.Height, biKeyboardControl.Size.Height), groupPanel1.Size.Height);
            Size itemSize = new Size();
            itemSize.Width = biSkinListControl.Size.Width + biKeyboardControl.Size.Width + groupPanel1.Size.Width;
            itemSize.Height = this.menuStrip1.Height + height + propertiesControl1.Height;
            this.ClientSize = itemSize;

            Size minSize = new Size();
            // Only a minimum width is set; a zero minimum height leaves the height unconstrained.
            minSize.Width = biSkinListControl.Size.Width + groupPanel1.Size.Width + 10;
            this.MinimumSize = minSize;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Tab order is fixed; InitBoard later selects index 0, the background page. Image.FromFile
        /// throws if either icon is missing.
        /// </summary>
        private  void LoadGroupPanel()
        {
            TabPage tp1 = new TabPage("背景");
            TabPage tp2 = new TabPage("键盘");
            TabPage tp3 = new TabPage("Cand");
            TabPage tp4 = new TabPage("List");
            TabPage tp5 = new TabPage("Button背景");
            TabPage tp6 = new TabPage("Button前景");
            TabPage tp7 = new TabPage("Button按下");

            tp1.AddControl(backGroud);
            tp2.AddControl(keyPanelBox);
            tp3.AddControl(candBox);
            tp4.AddControl(listBox);
            tp5.AddControl(buttonBackBox);
            tp6.AddControl(buttonForeBox);
            tp7.AddControl(buttonClickBox);

            this.groupPanel1.OpenImage = Image.FromFile(Path.Combine(_ExecutorFolder, "res/icon/open.png"));
            this.groupPanel1.CloseImage = Image.FromFile(Path.Combine(_ExecutorFolder, "res/icon/close.png"));
            this.groupPanel1.ColorLeft = SystemColors.ControlDarkDark;
            this.groupPanel1.ColorRight = SystemColors.ControlLight;
            this.groupPanel1.TabPages.AddRange(new TabPage[]
                {
                    tp1,
                    tp2,
                    tp3,
                    tp4,
                    tp5,
                    tp6,
                    tp7

                });

        }
        /// <summary>
        /// Runs once at load: the tabs are filled, then the update check starts in the background.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            LoadGroupPanel();
            checkUpdate();
        }

        private void 导入ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new dialog replaces the field on every click; cancelling leaves FileName empty, so
            // nothing is imported.
            openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "*.zip,*.bds,*.bdi|*.zip;*.bds;*.bdi";
            openFileDialog1.ShowDialog();
            if (openFileDialog1.FileName != "")
            {
                string filepath = openFileDialog1.FileName;
                ImportBds(filepath);
            }
        }

        /// <summary>
        /// The extension is taken from the last dot and compared case-sensitively, so ".ZIP" is
        /// rejected; a name with no dot makes Substring throw.
        /// </summary>
        private void ImportBds(string fileName)
        {
            // 获得皮肤类型
            string sufix = fileName.Substring(fileName.LastIndexOf("."));
            if (sufix == ".bds")
            {
                _skinType = sufix;
            }
            else if (sufix == ".bdi")
            {
                _skinType = sufix;
            }
            else if (sufix == ".zip")
            {
                _skinType = sufix;
            }
            else
            {
                MessageBox.Show("只能导入bds，bdi和zip包。");
                return;
            }

            // 解压皮肤到工作目录
            // Clears the working folder first so files from the previous skin do not mix with the
            // new one.
            BiUtil.DeleteFolder(_WorkingFolder);
            // Order matters: the old contents are deleted, the package is extracted, the original
            // file is backed up for the reset commands, and only then is the board loaded.
            BackEdit.ExtractZip(fileName, _WorkingFolder);
            BiUtil.BackUp(fileName, _BackupFile);
            if (_skinType == ".bdi")
            {
                // A .bdi package keeps its editable content in a "skin" subfolder, so the views
                // load from there.
                _skinDir = _WorkingFolder + "\\skin";
            }
            else
            {
                _skinDir = _WorkingFolder;
            }
            // 初始化面板
            InitBoard();

            if (_skinType == ".bdi")
            {
                // Copies the listed bdi images aside so Export can put them back after editing.
                BackUpBdiImg();
            }
        }

        /// <summary>
        /// Empties the image backup folder, or creates it, then copies each name in BiConst.BdiImgs
        /// that exists under res; missing names are skipped.
        /// </summary>
        private void BackUpBdiImg()
        {
            string res = _skinDir + "\\res";
            string target = _ExecutorFolder + BiConst.BdiImgFolder;
            if (Directory.Exists(target))
            {
                BiUtil.DeleteFolder(target, false);
            }
            else
            {
                Directory.CreateDirectory(target);
            }
            string s;
            string t;
            foreach (string fileName in BiConst.BdiImgs)
            {
                s = res + "\\" + fileName;
                if (File.Exists(s))
                {
                    t = target + "\\" + fileName;
                    File.Copy(s, t);
                }
            }
        }

        /// <summary>
        /// Reverse of BackUpBdiImg and does nothing when the backup folder is absent; File.Copy
        /// here does not overwrite, so a name already present in res raises IOException.
        /// </summary>
        private void CopyBackBdiImg()
        {
            string res = _skinDir + "\\res";
            string target = _ExecutorFolder + BiConst.BdiImgFolder;
            if (Directory.Exists(target))
            {
                string s;
                string t;
                foreach (string fileName in BiConst.BdiImgs)
                {
                    s = target + "\\" + fileName;
                    if (File.Exists(s))
                    {
                        t = res + "\\" + fileName;
                        File.Copy(s, t);
                    }
                }
            }
        }

        /// <summary>
        /// Gives the shared proxy to each box, its colour box and its inner style control
        /// (bgControl for the background box), plus the file list and both property grids.
        /// </summary>
        public void RenderProxy()
        {
            backGroud.proxy = _proxy;
            backGroud.biColorBoxControl.proxy = _proxy;
            backGroud.bgControl.proxy = _proxy;

            keyPanelBox.proxy = _proxy;
            keyPanelBox.biColorBoxControl.proxy = _proxy;
            keyPanelBox.pictureStyleControl.proxy = _proxy;

            candBox.proxy = _proxy;
            candBox.biColorBoxControl.proxy = _proxy;
            candBox.pictureStyleControl.proxy = _proxy;

            listBox.proxy = _proxy;
            listBox.biColorBoxControl.proxy = _proxy;
            listBox.pictureStyleControl.proxy = _proxy;

            buttonBackBox.proxy = _proxy;
            buttonBackBox.biColorBoxControl.proxy = _proxy;
            buttonBackBox.pictureStyleControl.proxy = _proxy;

            buttonForeBox.proxy = _proxy;
            buttonForeBox.biColorBoxControl.proxy = _proxy;
            buttonForeBox.pictureStyleControl.proxy = _proxy;

            buttonClickBox.proxy = _proxy;
            buttonClickBox.biColorBoxControl.proxy = _proxy;
            buttonClickBox.pictureStyleControl.proxy = _proxy;

            biSkinListControl.refOpProxy = _proxy;

            propertiesControl1.dgAttrList.refOpProxy = _proxy;
            propertiesControl1.DgvCats.refOpProxy = _proxy;
        }

        /// <summary>
        /// Rebuilds every view from the files in _skinDir; Save and both reset commands call it to
        /// refresh after changing the disk.
        /// </summary>
        public void InitBoard()
        {
            if (_skinDir == null)
            {
                _skinDir = _WorkingFolder;
            }
            BdsUtil.checkDirectory(_skinDir);
            biKeyboardControl.cleanConf();
            biSkinListControl.LoadFiles(_skinDir);
            groupPanel1.SelectedIndex = 0;
            RenderProxy();
            // Set last, so the gated menu commands only act once a skin has been fully loaded.
            _proxy.HasLoad = true;
        }

        private void 导出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!_proxy.HasLoad)
            {
                return;
            }
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            // Filter per type: .bds is exported as is, .bdi only after the user confirms the
            // compatibility warning, and any other type falls back to a .zip filter.
            if (_skinType.ToString() == ".bds")
            {
                saveFileDialog1.Filter = "Android Skin Files |*.bds";
            }
            else if (_skinType.ToString() == ".bdi")
            {
                if (MessageBox.Show("此皮肤适用于百度输入法iPhone。如使用到Android上缺少文件会存在兼容问题，请使用内置的模板皮肤修改，谢谢!  是否继续[导出皮肤]?", "警告", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    saveFileDialog1.Filter = "iOS Skin Files |*.bdi";
                }
                else
                {
                    return;
                }
            }
            else
            {
                saveFileDialog1.Filter = "*.zip|*.zip";
            }
            saveFileDialog1.FilterIndex = 0;
            saveFileDialog1.RestoreDirectory = true;
            saveFileDialog1.Title = "导出文件保存路径";
            saveFileDialog1.FileName = "新建皮肤";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                _destFile = saveFileDialog1.FileName;
                // Save comes first so the thumbnail and the zip reflect the edits on disk.
                Save();
                Export();
            }
        }

        /// <summary>
        /// The zip root is normally the parent of _skinDir, with a trailing backslash, e.g.
        /// "C:\x\CurrentProject\skin" gives "C:\x\CurrentProject\"; when _skinDir's last segment is
        /// "CurrentProject", the folder itself is zipped.
        /// </summary>
        private void Export()
        {
            // 制作缩略图
            string bds = _skinDir.Substring(0, _skinDir.LastIndexOf("\\")) + "\\";
            string currentFolder = "CurrentProject";
            string folderName = _skinDir.Substring(_skinDir.LastIndexOf("\\") + 1, _skinDir.Length - _skinDir.LastIndexOf("\\") - 1);
            if (folderName == currentFolder)
            {
                bds = _skinDir + "\\";
            }
            if (_skinType == ".bdi")
            {
                // 如果导出到了bdi目录，那么需要恢复bdi中的必须文件。
                CopyBackBdiImg();
            }
            else
            {
                // File.Delete does not throw when the file is absent; the thumbnail is rebuilt
                // from a capture of the preview.
                string thumbName = bds + "\\demo.png";
                System.IO.File.Delete(thumbName);
                Image src = BackEdit.CaptureScreen(_proxy);
                // Scales to 400 pixels wide keeping the aspect ratio with integer division, e.g.
                // 800 x 444 gives 400 x 222.
                int height = src.Height * 400 / src.Width;
                Image dest = BackEdit.ImgResize(src, new Size(400, height));
                using (FileStream fs = new FileStream(thumbName, FileMode.Create))
                {
                    dest.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
                }
                src.Dispose();
                dest.Dispose();
            }

            // 更新Info.txt
            UpdateInfoTxt(_destFile);
            // Packs the chosen root folder, including Info.txt and any new thumbnail, into the
            // export file.
            BackEdit.ZipDir(bds, _destFile);
        }

        /// <summary>
        /// Sets Name in Info.txt to the export file's bare name, e.g. "D:\out\新建皮肤.bds" gives
        /// "新建皮肤"; nothing happens if _skinDir has no Info.txt.
        /// </summary>
        private void UpdateInfoTxt(string name)
        {
            string path = _skinDir + "\\Info.txt";
            if (File.Exists(path))
            {
                InfoTxt info = new InfoTxt(path);
                int beginIndex = name.LastIndexOfAny(new char[] { '\\', '/' }) + 1;
                int endIndex = name.LastIndexOf(".");
                info.UpdateConf("Name", name.Substring(beginIndex, endIndex - beginIndex));
                info.Save();
            }
        }

        private void ShowTemplateForm()
        {
            // The template dialog is modal and receives the shared proxy.
            TemplateForm f = new TemplateForm(_proxy);
            if (_TemplateFolder != null)
            {
                f.InitTemplate(_TemplateFolder);
                f.StartPosition = FormStartPosition.CenterScreen;
                f.ShowDialog();
            }
        }

        private void 保存ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Writes the configuration and the keyboard state into _skinDir, then reloads everything
        /// from disk so the views match what was written.
        /// </summary>
        private void Save()
        {
            if (!_proxy.HasLoad)
            {
                return;
            }
            biKeyboardControl.confMgr.SaveAll(_proxy);
            biKeyboardControl.Save(_skinDir, _proxy);
            InitBoard();
        }

        private void 重置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!_proxy.HasLoad)
            {
                return;
            }
            // Reloading from disk discards unsaved edits, going back to the last Save.
            InitBoard();
        }

        private void 重置到最初ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!_proxy.HasLoad)
            {
                return;
            }
            // Replaces the whole working folder with the backup folder's copy; _skinDir is left
            // unchanged, so for bdi it still points at the skin subfolder.
            string dest = _ExecutorFolder + BiConst.WorkingFolder;
            BiUtil.DeleteFolder(dest);
            string source = _ExecutorFolder + BiConst.BackupFolder;
            FileManager manager = new FileManager();
            manager.CopyFolder(source, dest);
            manager = null;
            InitBoard();
        }

        private void 新建皮肤ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowTemplateForm();
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clears the cached packer only when the closing form is that instance.
        /// </summary>
        public void ChildCloseNotify(Form form)
        {
            if (form == _imgPackerForm)
            {
                _imgPackerForm = null;
            }
        }

        private void 图片合并ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_imgPackerForm == null)
            {
                _imgPackerForm = new ImgPackerForm();
            }
            // Shown modally, so the main form is blocked until the packer closes.
            _imgPackerForm.ShowDialog();
        }

        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Non-modal, and a new instance is created on each click.
            Form about = new BiSkinTool.UI.About();
            about.Show();
        }

        private void biSkinListControl_Load(object sender, EventArgs e)
        {

        }

        private void 反馈问题ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The feedback form opens only if NetUtil reports the server reachable; otherwise an
            // error box is shown.
            if (NetUtil.checkServerAvailable())
            {
                Form action = new BiSkinTool.UI.Feedback();
                action.Show();
            }
            else
            {
                MessageBox.Show("网络错误，无法反馈问题。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void 检查更新ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The manual check passes true, while the background check at load passes false.
            NetUtil.checkUpdate(true);

        }
        /// <summary>
        /// Started from MainForm_Load so the update check runs without blocking the UI thread.
        /// </summary>
        private void checkUpdate()
        {
            m_BackgroundWorker = new BackgroundWorker();
            m_BackgroundWorker.WorkerReportsProgress = true;
            m_BackgroundWorker.WorkerSupportsCancellation = true;
            m_BackgroundWorker.DoWork += new DoWorkEventHandler(DoWork);
            m_BackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompletedWork);
            m_BackgroundWorker.RunWorkerAsync(this);
        }
               /// <summary>
               /// Runs on a thread-pool thread, not the UI thread.
               /// </summary>
               private void DoWork(Object sender, DoWorkEventArgs e)
        {
            NetUtil.checkUpdate(false);
        }

        private void UpdateProgress(Object sender, ProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// Raised on the UI thread after DoWork returns; an exception thrown inside DoWork is only
        /// exposed here through e.Error.
        /// </summary>
        private void CompletedWork(Object sender, RunWorkerCompletedEventArgs e)
        {
        }
    }

}
