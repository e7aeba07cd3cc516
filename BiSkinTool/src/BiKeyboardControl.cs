using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// The keyboard preview: loads a keyboard file of one screen with that screen's css and .cnd,
    /// and draws it through its BiKeyBoardCantainer.
    /// </summary>
    public class BiKeyboardControl : Panel
    {
        private BiConfMgr _confMgr;
        private BiConfFileItem _candFileItem;
        private BiConfFileItem _refFileItem;
        private BiKeyBoardCantainer _container = new BiKeyBoardCantainer();
        private Dictionary<ScreenType, BiCss> _cssList = new Dictionary<ScreenType, BiCss>();
        private BiCss _css;
        private BiIniOPProxy _proxy;

        public BiKeyboardControl()
        {
            _container.Location = new Point(0, 0);
            Controls.Add(_container);
        }

        public BiConfMgr confMgr
        {
            get { return _confMgr; }
            set { _confMgr = value; }
        }

        public BiConfFileItem candFileItem
        {
            get { return _candFileItem; }
            set { _candFileItem = value; }
        }

        public BiConfFileItem refFileItem
        {
            get { return _refFileItem; }
            set { _refFileItem = value; }
        }

        public BiCss BiCss
        {
            get { return _css; }
        }

        public BiKeyBoardCantainer BiKeyBoardCantainer
        {
            get { return _container; }
        }

        /// <summary>
        /// Forgets the loaded settings files, gen.ini and css, so the next load reads them anew.
        /// </summary>
        public void cleanConf()
        {
            _confMgr.cleanConf();
            BiConfFileItem.CleanGenConf();
            _cssList.Clear();
            _css = null;
            _refFileItem = null;
            _candFileItem = null;
        }

        /// <summary>
        /// Loads fileName of folder (a skin's port or land) with the screen's confs, css and .cnd,
        /// shows its categories and draws it.
        /// </summary>
        public void LoadKeyboard(string folder, string fileName, ScreenType screen, BiIniOPProxy proxy)
        {
            _proxy = proxy;
            if (!_cssList.TryGetValue(screen, out _css))
            {
                _css = new BiCss(folder + "\\default.css");
                _cssList[screen] = _css;
            }
            // Template pictures added while another screen was shown draw here too.
            _css.MergeTemplateRes();
            // Keys chosen on the previous board belong to its file.
            proxy.SelectedKeyItems = null;
            _confMgr.LoadKeyboardConfs(folder, ".ini", _css.StyleList, screen);
            _refFileItem = _confMgr.GetConfFile(fileName);
            _candFileItem = null;
            string[] cnds = Directory.GetFiles(folder, "*.cnd");
            if (cnds.Length > 0)
            {
                _candFileItem = _confMgr.GetConfFile(Path.GetFileName(cnds[0]));
                if (_candFileItem == null)
                {
                    _candFileItem = _confMgr.AddConfFile(cnds[0], _css.StyleList);
                }
                _candFileItem.LoadConfFile();
            }
            _refFileItem.LoadConfFile();
            proxy.AfterLoad(_refFileItem);
            proxy.OnFileSelectionChanged(_refFileItem);
            // The grids show the new file's rows before its keys report their bounds to them.
            proxy.PropertiesControl.categoryListBox.UpdateInfo(_refFileItem);
            InitKeyboard(true);
        }

        public void InitKeyboard(bool showNum)
        {
            if (_refFileItem == null)
            {
                return;
            }
            _container.InitKeyboard(_proxy, _refFileItem, this, showNum);
            _container.Refresh();
        }

        /// <summary>
        /// Writes each loaded screen's css, then leaves skinDir\res with only the pictures that a
        /// style of port or land names.
        /// </summary>
        public void Save(string skinDir, BiIniOPProxy proxy)
        {
            foreach (BiCss css in _cssList.Values)
            {
                css.Save();
            }
            string res = skinDir + "\\res";
            if (!Directory.Exists(res))
            {
                return;
            }
            List<string> used = new List<string>();
            foreach (ScreenType screen in Enum.GetValues(typeof(ScreenType)))
            {
                BiCss css;
                string path = skinDir + "\\" + screen + "\\default.css";
                if (_cssList.TryGetValue(screen, out css))
                {
                    used.AddRange(css.PictureNames());
                }
                else if (File.Exists(path))
                {
                    used.AddRange(new BiCss(path).PictureNames());
                }
            }
            foreach (string file in Directory.GetFiles(res))
            {
                if (!used.Contains(Path.GetFileNameWithoutExtension(file)))
                {
                    File.Delete(file);
                }
            }
        }

        public void OnUserAddedRow(BiConfCategoryItem catItem)
        {
            InitKeyboard(true);
        }

        public void OnUserDeletedRow(BiConfCategoryItem catItem)
        {
            InitKeyboard(true);
        }

        /// <summary>
        /// A key follows its own row; any other change lays the keyboard out again.
        /// </summary>
        public void OnCellValueChanged(int iIndex, BiConfCategoryItem catItem, BiAttrType attr)
        {
            foreach (Control c in _container.KeyPan.Controls)
            {
                if (c is BiKeyLable && c.Tag == catItem)
                {
                    ((BiKeyLable)c).UpdateRect();
                    _container.Refresh();
                    return;
                }
            }
            InitKeyboard(true);
        }
    }
}
