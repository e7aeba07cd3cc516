/*
 * Lets the mouse drag-move one key and resize it by four corner handles. The key and its handle
 * panels all share the same mouse handlers. A left-button press records the screen mouse position
 * and the key's bounds. Each later move rebuilds the bounds from that starting point rather than
 * step by step. Handles join the key's parent the first time they are shown, and they follow every
 * location or size change of the key.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// Lets the mouse move a key, and resize it by four corner handles shown while it is selected.
    /// The key's own handlers write its new bounds to VIEW_RECT.
    /// </summary>
    public class BiBoundControl
    {
        /// <summary>
        /// Handles are centred on the corners, so each one sits HandleSize / 2 = 3 pixels up and
        /// left of its corner.
        /// </summary>
        private const int HandleSize = 7;
        private Control _key;
        /// <summary>
        /// Index order is 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right. PlaceHandles
        /// and OnMouseMove both rely on this order.
        /// </summary>
        private Panel[] _handles = new Panel[4];
        private Point _mouseStart;
        private Rectangle _boundsStart;
        private bool _dragging;

        public BiBoundControl(Control key, BiIniOPProxy proxy)
        {
            _key = key;
            for (int i = 0; i < _handles.Length; i++)
            {
                Panel handle = new Panel();
                handle.Size = new Size(HandleSize, HandleSize);
                handle.BackColor = Color.Blue;
                // Handles 0 and 3 lie on the top-left to bottom-right diagonal, so they get the
                // NW-SE cursor. The other two get NE-SW.
                handle.Cursor = (i == 0 || i == 3) ? Cursors.SizeNWSE : Cursors.SizeNESW;
                // OnMouseMove reads the index back from Tag to know which corner is moving.
                handle.Tag = i;
                handle.Visible = false;
                Hook(handle);
                _handles[i] = handle;
            }
            Hook(key);
            // Handles stay on the corners however the bounds change, including when they are set
            // from the property grid.
            key.LocationChanged += new System.EventHandler(OnKeyBoundsChanged);
            key.SizeChanged += new System.EventHandler(OnKeyBoundsChanged);
        }

        private void Hook(Control c)
        {
            c.MouseDown += new MouseEventHandler(OnMouseDown);
            c.MouseUp += new MouseEventHandler(OnMouseUp);
            c.MouseMove += new MouseEventHandler(OnMouseMove);
        }

        private void OnKeyBoundsChanged(object sender, System.EventArgs e)
        {
            PlaceHandles();
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag. Any other button clears a drag that is still
            // pending.
            _dragging = e.Button == MouseButtons.Left;
            // Screen coordinates are used because e.Location is relative to the key, and the key
            // itself moves during the drag.
            _mouseStart = Control.MousePosition;
            _boundsStart = _key.Bounds;
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            _dragging = false;
        }

        public void ShowHandles(bool bShow)
        {
            foreach (Panel handle in _handles)
            {
                // A handle is added to the key's parent only when shown and not already there.
                // Hiding leaves it in place.
                if (bShow && handle.Parent != _key.Parent)
                {
                    _key.Parent.Controls.Add(handle);
                }
                handle.Visible = bShow;
                // Bringing the handle to the front keeps it above neighbouring keys.
                handle.BringToFront();
            }
            PlaceHandles();
        }

        private void PlaceHandles()
        {
            Rectangle r = _key.Bounds;
            int half = HandleSize / 2;
            _handles[0].Location = new Point(r.Left - half, r.Top - half);
            _handles[1].Location = new Point(r.Right - half, r.Top - half);
            _handles[2].Location = new Point(r.Left - half, r.Bottom - half);
            _handles[3].Location = new Point(r.Right - half, r.Bottom - half);
        }

        /// <summary>
        /// The key moves with the mouse; a handle moves its own corner and keeps the opposite one.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!_dragging)
            {
                return;
            }
            // The delta is measured from the press, not from the last move, so rounding does not
            // build up.
            int dx = Control.MousePosition.X - _mouseStart.X;
            int dy = Control.MousePosition.Y - _mouseStart.Y;
            Rectangle r = _boundsStart;
            if (sender == _key)
            {
                r.Offset(dx, dy);
            }
            else
            {
                int i = (int)((Control)sender).Tag;
                bool left = i == 0 || i == 2;
                bool top = i == 0 || i == 1;
                // Example: with start bounds (10,10,50,30), dragging handle 0 by (5,-4) gives left
                // 15, top 6, right 60 and bottom 40. That is width 45 and height 34, with the
                // bottom-right corner kept.
                r = Rectangle.FromLTRB(r.Left + (left ? dx : 0), r.Top + (top ? dy : 0), r.Right + (left ? 0 : dx), r.Bottom + (top ? 0 : dy));
                // Dragging past the opposite corner would give a zero or negative size, so both
                // sides are clamped to at least 1.
                r.Width = System.Math.Max(r.Width, 1);
                r.Height = System.Math.Max(r.Height, 1);
            }
            _key.Bounds = r;
            // Invalidating the parent together with its children is needed because the parent
            // paints the key styles.
            _key.Parent.Invalidate(true);
        }
    }
}
