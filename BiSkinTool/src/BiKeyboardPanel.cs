/*
 * Draws the keyboard surface. InitKeybord disposes the previous children, sizes and positions the
 * panel, and creates a BiKeyLable for each KEY item of the file. Painting draws the PANEL back
 * style first, then each key's styles, then the cand and list through the parent container. The
 * parent must be a BiKeyBoardCantainer. A mouse press on a key updates the selection, shows
 * handles only on selected keys, and reports the selected categories to the proxy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// The keyboard itself: PANEL's back style, a BiKeyLable for each KEY, and the cand and list
    /// placed on it. A key clicked is selected; Ctrl adds it to the selection.
    /// </summary>
    public class BiKeyboardPanel : Panel
    {
        private BiIniOPProxy _proxy;
        private BiConfFileItem _file;
        private BiKeyboardControl _keyboardControl;
        /// <summary>
        /// Keys in the order they were selected, with no duplicates.
        /// </summary>
        private List<BiKeyLable> _selected = new List<BiKeyLable>();

        public BiKeyboardPanel()
        {
            DoubleBuffered = true;
        }

        public BiIniOPProxy proxy
        {
            get { return _proxy; }
        }

        public void InitKeybord(BiIniOPProxy proxy, Size size, BiConfFileItem file, BiKeyboardControl keyboardControl, bool showNum)
        {
            _proxy = proxy;
            _file = file;
            _keyboardControl = keyboardControl;
            // The old selection is dropped because its keys are disposed just below.
            _selected.Clear();
            // Disposing a child removes it from Controls, so the loop ends once no children are
            // left.
            while (Controls.Count > 0)
            {
                Controls[0].Dispose();
            }
            // _file and the keyboard control are set before sizing, so the space reserved for the
            // cand and list follows the new file.
            SetKeyboardSize(size);
            foreach (BiConfCategoryItem catItem in file.GetCatItemList("KEY"))
            {
                BiKeyLable key = new BiKeyLable(this, catItem, keyboardControl, showNum);
                key.InitEventHandlers();
                key.MouseDown += new MouseEventHandler(OnKeyMouseDown);
                key.UpdateRect();
                key.Show();
            }
            Show();
            Invalidate();
        }

        /// <summary>
        /// Centres the keyboard and leaves room above it for a cand of type 2 or 4 and a list of
        /// type 2 and up, which the container places there.
        /// </summary>
        public void SetKeyboardSize(Size size)
        {
            Size = size;
            int top = 0;
            BiConfCategoryItem cat;
            if (_file != null && _keyboardControl.candFileItem != null && _file.categoryList.TryGetValue("CAND", out cat)
                && (PlaceType(cat) == 2 || PlaceType(cat) == 4))
            {
                // Example: a cand of TYPE 2 with a VIEW_RECT height of 40 and a list of TYPE 3
                // with a SIZE Y of 30 give top = 70.
                top += ((BiAttrRect)cat.attrList["VIEW_RECT"]).ToRect().Height;
            }
            if (_file != null && _file.categoryList.TryGetValue("LIST", out cat) && PlaceType(cat) >= 2)
            {
                top += ((BiAttrPoint)cat.attrList["SIZE"]).ToPoint().Y;
            }
            // Centred horizontally. A keyboard wider than its parent starts at 0.
            int left = Parent == null ? 0 : Math.Max(0, (Parent.Width - size.Width) / 2);
            Location = new Point(left, top);
        }

        private static int PlaceType(BiConfCategoryItem cat)
        {
            string type = cat.attrList["TYPE"].ToRawString();
            // An invalid TYPE counts as 0 and reserves no room. Any other value must parse as an
            // integer.
            return type.Contains(BiAttrType.s_strINVALID) ? 0 : int.Parse(type);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_file == null)
            {
                return;
            }
            // The back style is painted first so the keys draw over it, and the cand and list are
            // drawn last.
            BiKeyLable.DrawStyle(this, e.Graphics, _file.categoryList["PANEL"].attrList["BACK_STYLE"].ToRawString(), true);
            foreach (Control c in Controls)
            {
                if (c is BiKeyLable)
                {
                    ((BiKeyLable)c).DrawStyles(e.Graphics);
                }
            }
            ((BiKeyBoardCantainer)Parent).DrawCandAndList(e.Graphics, this);
        }

        private void OnKeyMouseDown(object sender, MouseEventArgs e)
        {
            BiKeyLable key = (BiKeyLable)sender;
            // Without Ctrl a click replaces the selection. With Ctrl, clicking a key that is
            // already selected keeps it selected.
            if ((ModifierKeys & Keys.Control) == 0)
            {
                _selected.Clear();
            }
            if (!_selected.Contains(key))
            {
                _selected.Add(key);
            }
            List<BiConfCategoryItem> items = new List<BiConfCategoryItem>();
            foreach (Control c in Controls)
            {
                if (c is BiKeyLable)
                {
                    ((BiKeyLable)c).ShowHandles(_selected.Contains((BiKeyLable)c));
                }
            }
            // The proxy receives the category items in selection order.
            foreach (BiKeyLable k in _selected)
            {
                items.Add((BiConfCategoryItem)k.Tag);
            }
            _proxy.OnSelectKeys(items);
        }
    }
}
