using System;
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool.ToolBox
{
    /// <summary>
    /// A stack of pages shown as header bars, one page open at a time (SelectedIndex, -1 for
    /// none); the open page takes the height that the headers leave.
    /// </summary>
    public class GroupPanel : Panel
    {
        private TabPageCollection _tabPages = new TabPageCollection();
        private int _selectedIndex = -1;
        private int _tabHeight = 20;
        private Color _colorLeft;
        private Color _colorRight;
        private Image _openImage;
        private Image _closeImage;
        private bool _hotTrack;
        private Color _hotTrackColor;
        private int _labelMaxLenght = 32767;
        private ImageList _imageList;
        private Color _transparentColor;

        public GroupPanel()
        {
            _tabPages.Inserted += new CollectionChange(OnPageInserted);
            _tabPages.Removed += new CollectionChange(OnPageRemoved);
            _tabPages.Cleared += new CollectionClear(OnPagesCleared);
        }

        public TabPageCollection TabPages
        {
            get { return _tabPages; }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = (value >= 0 && value < _tabPages.Count) ? value : -1;
                LayoutPages();
            }
        }

        public int TabHeight
        {
            get { return _tabHeight; }
            set { _tabHeight = value; LayoutPages(); }
        }

        public Color ColorLeft
        {
            get { return _colorLeft; }
            set { _colorLeft = value; LayoutPages(); }
        }

        public Color ColorRight
        {
            get { return _colorRight; }
            set { _colorRight = value; LayoutPages(); }
        }

        public Image OpenImage
        {
            get { return _openImage; }
            set { _openImage = value; LayoutPages(); }
        }

        public Image CloseImage
        {
            get { return _closeImage; }
            set { _closeImage = value; LayoutPages(); }
        }

        public bool HotTrack
        {
            get { return _hotTrack; }
            set { _hotTrack = value; LayoutPages(); }
        }

        public Color HotTrackColor
        {
            get { return _hotTrackColor; }
            set { _hotTrackColor = value; LayoutPages(); }
        }

        public int LabelMaxLenght
        {
            get { return _labelMaxLenght; }
            set { _labelMaxLenght = value; LayoutPages(); }
        }

        public ImageList ImageList
        {
            get { return _imageList; }
            set { _imageList = value; LayoutPages(); }
        }

        public Color TransparentColor
        {
            get { return _transparentColor; }
            set { _transparentColor = value; LayoutPages(); }
        }

        public BorderStyle IBorderStyle
        {
            get { return BorderStyle; }
            set { BorderStyle = value; }
        }

        private void OnPageInserted(int index, TabPage page)
        {
            Controls.Add(page);
            page.PropertyChanged += new PropChangeHandler(OnPageChanged);
            LayoutPages();
        }

        private void OnPageRemoved(int index, TabPage page)
        {
            Controls.Remove(page);
            page.PropertyChanged -= new PropChangeHandler(OnPageChanged);
            SelectedIndex = _selectedIndex;
        }

        private void OnPagesCleared()
        {
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                if (Controls[i] is TabPage)
                {
                    Controls.RemoveAt(i);
                }
            }
            SelectedIndex = -1;
        }

        private void OnPageChanged(TabPage tabPage, Property prop, object oldValue)
        {
            tabPage.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutPages();
        }

        /// <summary>
        /// Headers stack from the top; the open page also holds its content below its header.
        /// </summary>
        private void LayoutPages()
        {
            int y = 0;
            int open = Math.Max(0, ClientSize.Height - _tabPages.Count * _tabHeight);
            for (int i = 0; i < _tabPages.Count; i++)
            {
                TabPage page = _tabPages[i];
                int height = _tabHeight + (i == _selectedIndex ? open : 0);
                page.Padding = new Padding(0, _tabHeight, 0, 0);
                page.Bounds = new Rectangle(0, y, ClientSize.Width, height);
                page.Invalidate();
                y += height;
            }
        }
    }
}
