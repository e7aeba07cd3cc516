using System;
using System.IO;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// Lists the keyboard files of the skin's port and land by their shown names; the chosen one
    /// is loaded into the preview and the properties panel.
    /// </summary>
    public class BiSkinListControl : UserControl
    {
        private class Entry
        {
            public ScreenType screen;
            public string folder;
            public string fileName;
            public string text;

            /// <summary>
            /// The ListBox shows entries through ToString.
            /// </summary>
            public override string ToString()
            {
                return text;
            }
        }

        private ListBox _list = new ListBox();
        private BiIniOPProxy _refOpProxy;

        public BiSkinListControl()
        {
            _list.Dock = DockStyle.Fill;
            _list.IntegralHeight = false;
            _list.SelectedIndexChanged += new EventHandler(OnSelectedIndexChanged);
            Controls.Add(_list);
        }

        public BiIniOPProxy refOpProxy
        {
            get { return _refOpProxy; }
            set { _refOpProxy = value; }
        }

        public void LoadFiles(string skinDir)
        {
            _list.Items.Clear();
            foreach (ScreenType screen in Enum.GetValues(typeof(ScreenType)))
            {
                // Each ScreenType has its own folder named after the enum value. Missing folders
                // are skipped.
                string folder = skinDir + "\\" + screen;
                if (!Directory.Exists(folder))
                {
                    continue;
                }
                foreach (string file in Directory.GetFiles(folder, "*.ini"))
                {
                    Entry entry = new Entry();
                    entry.screen = screen;
                    entry.folder = folder;
                    entry.fileName = Path.GetFileName(file);
                    // gen.ini holds settings shared by the screen and is not a keyboard, so it is
                    // not listed.
                    if (entry.fileName == BiKeyLable.GEN_INI)
                    {
                        continue;
                    }
                    string shown;
                    // SkinCHs gives the shown name. A file without one is shown by its file name.
                    entry.text = screen + " " + (BiConfMgr.SkinCHs.TryGetValue(entry.fileName, out shown) ? shown : entry.fileName);
                    _list.Items.Add(entry);
                }
            }
            if (_list.Items.Count > 0)
            {
                // Resetting first makes setting 0 raise SelectedIndexChanged, so the first file is
                // always loaded.
                _list.SelectedIndex = -1;
                _list.SelectedIndex = 0;
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            Entry entry = _list.SelectedItem as Entry;
            if (entry == null)
            {
                return;
            }
            // The screen type is set before loading, so the load sees the entry's screen.
            _refOpProxy.ScreenType = entry.screen;
            _refOpProxy.BiKeyboardControl.LoadKeyboard(entry.folder, entry.fileName, entry.screen, _refOpProxy);
        }
    }
}
