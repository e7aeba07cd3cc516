using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace BiSkinTool.ToolBox
{
    /// <summary>
    /// One page of a GroupPanel: a header bar of the panel's TabHeight, and its content below,
    /// shown while the page is open. A click on the header opens the page.
    /// </summary>
    public class TabPage : Panel
    {
        public event PropChangeHandler PropertyChanged;
        private int _imageIndex = -1;
        private bool _hot;

        public TabPage(string text)
        {
            Text = text;
            DoubleBuffered = true;
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                string old = base.Text;
                base.Text = value;
                OnPropertyChanged(Property.Text, old);
            }
        }

        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                int old = _imageIndex;
                _imageIndex = value;
                OnPropertyChanged(Property.ImageIndex, old);
            }
        }

        private void OnPropertyChanged(Property prop, object oldValue)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, prop, oldValue);
            }
        }

        public void AddControl(Control control)
        {
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }

        private GroupPanel Owner
        {
            get { return Parent as GroupPanel; }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Owner != null && e.Y < Owner.TabHeight)
            {
                Owner.SelectedIndex = Owner.TabPages.IndexOf(this);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetHot(Owner != null && e.Y < Owner.TabHeight);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHot(false);
        }

        private void SetHot(bool hot)
        {
            if (hot != _hot)
            {
                _hot = hot;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            GroupPanel owner = Owner;
            if (owner == null || Width <= 0)
            {
                return;
            }
            Graphics g = e.Graphics;
            Rectangle header = new Rectangle(0, 0, Width, owner.TabHeight);
            if (owner.ColorLeft != Color.Empty && owner.ColorRight != Color.Empty)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(header, owner.ColorLeft, owner.ColorRight, 0f))
                {
                    g.FillRectangle(brush, header);
                }
            }
            int x = 2;
            Image state = owner.TabPages.IndexOf(this) == owner.SelectedIndex ? owner.OpenImage : owner.CloseImage;
            if (state != null)
            {
                int size = System.Math.Min(state.Height, owner.TabHeight);
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    if (owner.TransparentColor != Color.Empty)
                    {
                        attributes.SetColorKey(owner.TransparentColor, owner.TransparentColor);
                    }
                    g.DrawImage(state, new Rectangle(x, (owner.TabHeight - size) / 2, size, size), 0, 0, state.Width, state.Height, GraphicsUnit.Pixel, attributes);
                }
                x += size + 2;
            }
            if (owner.ImageList != null && _imageIndex >= 0 && _imageIndex < owner.ImageList.Images.Count)
            {
                owner.ImageList.Draw(g, x, (owner.TabHeight - owner.ImageList.ImageSize.Height) / 2, _imageIndex);
                x += owner.ImageList.ImageSize.Width + 2;
            }
            string text = Text.Length > owner.LabelMaxLenght ? Text.Substring(0, owner.LabelMaxLenght) : Text;
            Color color = owner.HotTrack && _hot ? owner.HotTrackColor : ForeColor;
            TextRenderer.DrawText(g, text, Font, new Rectangle(x, 0, Width - x, owner.TabHeight), color, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }
    }

    /// <summary>
    /// The pages of a GroupPanel; it tells of each page inserted or removed and of a clear.
    /// </summary>
    public class TabPageCollection : CollectionBase
    {
        public event CollectionChange Inserted;
        public event CollectionChange Removed;
        public event CollectionClear Cleared;

        public TabPage this[int index]
        {
            get { return (TabPage)List[index]; }
        }

        public int Add(TabPage page)
        {
            return List.Add(page);
        }

        public void AddRange(TabPage[] pages)
        {
            foreach (TabPage page in pages)
            {
                Add(page);
            }
        }

        public int IndexOf(TabPage page)
        {
            return List.IndexOf(page);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            if (Inserted != null)
            {
                Inserted(index, (TabPage)value);
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            if (Removed != null)
            {
                Removed(index, (TabPage)value);
            }
        }

        protected override void OnClearComplete()
        {
            if (Cleared != null)
            {
                Cleared();
            }
        }
    }
}
