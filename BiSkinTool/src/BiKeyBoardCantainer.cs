/*
 * Lays out a keyboard editing view: a panel that always holds a BiKeyboardPanel and, when the
 * configuration asks for them, a list panel and a candidate panel. InitKeyboard sizes the
 * container from the proxy's keyboard control and detaches both optional panels. It then sizes the
 * keyboard panel from the PANEL category's SIZE point and runs InitCand before InitList, so the
 * candidate panel's height and parent are set when the list is placed. The TYPE value of each
 * optional panel decides whether it goes on the keyboard panel or on this container. Resizing
 * repositions both optional panels, and painting draws only those parented here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace BiSkinTool
{
    public class BiKeyBoardCantainer : Panel
    {
        protected BiIniOPProxy _refOpProxy;
        protected BiConfFileItem _refFileItem;
        BiKeyboardPanel _keyPan = new BiKeyboardPanel();
        BiListPanel _listPan = new BiListPanel();
        BiCandPanel _candPan = new BiCandPanel();

        /// <summary>
        /// _listType and _candType hold the parsed TYPE values; each stays 0 when the attribute
        /// carries the invalid marker. Together they decide each panel's parent and position.
        /// </summary>
        private int _listType;
        private int _candType;

        private BiKeyboardControl _biKeyboardControl;

        public BiKeyBoardCantainer()
        {
            _keyPan.Location = new Point();
            _keyPan.Size = this.Size;
            _keyPan.Show();
            this.Controls.Add(_keyPan);
            this.SizeChanged += new EventHandler(BiKeyBoardCantainer_SizeChanged);
        }


        public BiKeyboardPanel keyPan
        {
            get
            {
                return _keyPan;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Passing this limits drawing to panels whose Parent is the container; panels parented
            // to the keyboard panel are skipped here.
            DrawCandAndList(e.Graphics, this);
        }

        public void DrawCandAndList(Graphics g, Control p)
        {
            if (_listPan.Parent == p)
            {
                _listPan.DrawList(g);
            }

            if (_candPan.Parent == p)
            {
                _candPan.DrawCand(g);
            }
        }

        /// <summary>
        /// Requires this container to already be parented to a BiKeyboardControl, because InitCand
        /// casts Parent. refFileItem must hold PANEL with a SIZE point, because both lookups use
        /// the indexer without a check.
        /// </summary>
        public void InitKeyboard(BiIniOPProxy proxy, BiConfFileItem refFileItem, BiKeyboardControl biKeyboardControl, Boolean showNum)
        {
            // Sizes from the proxy's keyboard control, not from the biKeyboardControl argument.
            // For example, bounds of 800x300 give 795x295.
            ResetSize(proxy.BiKeyboardControl);
            // Detaching both panels first means that a panel the new file does not configure stays
            // without a parent, so the position methods skip it.
            _listPan.Parent = null;
            _candPan.Parent = null;
            _refFileItem = refFileItem;
            _biKeyboardControl = biKeyboardControl;

            _refOpProxy = proxy;


            Size sizeKeyboard = new Size();
            BiAttrPoint ptKeyboardSize = _refFileItem.categoryList["PANEL"].attrList["SIZE"] as BiAttrPoint;
            Point pt = ptKeyboardSize.ToPoint();
            sizeKeyboard.Width = pt.X;
            sizeKeyboard.Height = pt.Y;

            keyPan.InitKeybord(_refOpProxy, sizeKeyboard, _refFileItem, _biKeyboardControl, showNum);


            this.Tag = _refFileItem;

            // Order matters: SetLisPosition reads the candidate panel's parent and height.
            this.InitCand(_refFileItem);
            this.InitList(_refFileItem);
        }

        private void ResetSize(BiKeyboardControl control)
        {
            this.Width = control.Bounds.Width - 5;
            this.Height = control.Bounds.Height - 5;
        }

        public BiConfFileItem refFileItem
        {
            get
            {
                return _refFileItem;
            }
        }

        /// <summary>
        /// Re-applies the keyboard panel's own current size, then repositions both optional panels;
        /// each one returns early while its panel is detached.
        /// </summary>
        private void BiKeyBoardCantainer_SizeChanged(object sender, EventArgs e)
        {
            _keyPan.SetKeyboardSize(_keyPan.Size);
            this.SetCandPosition();
            this.SetLisPosition();
        }

        // types 0 and 1 place the list on the keyboard panel, others on the container
        private void InitList(BiConfFileItem item)
        {
            if (!item.categoryList.ContainsKey("LIST"))
            {
                return;
            }

            BiConfCategoryItem catItem = item.categoryList["LIST"];
            // get list panel position, and set it.
            Size sizeList = _listPan.SetList(catItem);
            // The keyboard panel's Tag becomes the LIST category, whose POS attribute
            // SetLisPosition reads for list types below 2.
            this.KeyPan.Tag = catItem;
            _listType = 0;
            // get Type
            BiAttrType attrType = catItem.attrList["TYPE"];
            String strType = attrType.ToRawString();
            // A raw value containing the invalid marker keeps type 0; any other text must parse as
            // an integer, or int.Parse throws FormatException.
            if (!strType.Contains(BiAttrType.s_strINVALID))
            {
                _listType = int.Parse(strType);
            }
            _listPan.Size = sizeList;

            if (_listType < 2)
            {
                _listPan.Parent = this.KeyPan;
            }
            else
            {
                _listPan.Parent = this;
            }

            this.SetLisPosition();
            _listPan.BackColor = Color.Transparent;
            _listPan.Refresh();
        }


        // types 0, 1 and 3 place the cand on the keyboard panel, others on the container
        private void InitCand(BiConfFileItem item)
        {
            // set border

            _candPan.BorderStyle = BorderStyle.FixedSingle;
            // The candidate panel is set up only when the parent control has a candidate file;
            // otherwise it stays detached.
            BiKeyboardControl bkc = this.Parent as BiKeyboardControl;
            if (bkc.candFileItem == null)
            {
                return;
            }
            BiConfCategoryItem catItem = item.categoryList["CAND"];
            _candPan.Tag = catItem;

            BiAttrRect rectCand = catItem.attrList["VIEW_RECT"] as BiAttrRect;
            Rectangle rect = rectCand.ToRect();

            _candPan.SetCand(rect.Size, bkc.candFileItem);

            _candType = 0;
            // get Type
            BiAttrType attrType = catItem.attrList["TYPE"];
            String strType = attrType.ToRawString();
            if (!strType.Contains(BiAttrType.s_strINVALID))
            {
                _candType = int.Parse(strType);
            }

            if (_candType == 0 || _candType == 1 || _candType == 3)
            {
                _candPan.Parent = keyPan;
            }
            else
            {
                _candPan.Parent = this;
            }

            _candPan.BackColor = Color.Transparent;
            _candPan.Refresh();

            this.SetCandPosition();
        }

        private void SetLisPosition()
        {
            if (_listPan.Parent == null)
            {
                return;
            }

            // For list types 0 and 1, the point is POS of the category that InitList stored in the
            // keyboard panel's Tag.
            BiConfCategoryItem catKeyboard = _keyPan.Tag as BiConfCategoryItem;
            BiAttrPoint ptPos = catKeyboard.attrList["POS"] as BiAttrPoint;
            Point newPt = ptPos.ToPoint();

            Size sizeList = _listPan.Size;

            // Types 2 and up stack the list above the keyboard panel, and also above the candidate
            // panel when that one sits on the container with type 2 or 4. Example: keyboard at
            // (10,200), candidate height 30 and list height 40 place the list at (10,130).
            if (_listType >= 2)
            {
                newPt.X = _keyPan.Left;
                newPt.Y = _keyPan.Top;

                if (_candPan.Parent != null && (_candType == 2 | _candType == 4))
                {
                    newPt.Y -= _candPan.Height;
                }
                newPt.Y -= sizeList.Height;
            }


            _listPan.Bounds = new Rectangle(newPt, sizeList);
        }

        private void SetCandPosition()
        {
            if (_candPan.Parent == null)
            {
                return;
            }

            BiConfCategoryItem catCand = _candPan.Tag as BiConfCategoryItem;
            BiAttrRect rectCand = catCand.attrList["VIEW_RECT"] as BiAttrRect;
            Rectangle rect = rectCand.ToRect();

            // Types 2 and 4 put the candidate directly above the keyboard panel, with X measured
            // back from the keyboard's left edge. Example: VIEW_RECT 5,0,300,30 with the keyboard
            // at (10,200) gives bounds (5,170,300,30). Other types use VIEW_RECT as is, in the
            // parent's coordinates.
            if (_candType == 2 || _candType == 4)
            {
                rect.X = _keyPan.Left - rect.X;
                rect.Y = _keyPan.Top - rect.Height;
            }


            _candPan.BackColor = Color.Transparent;
            _candPan.Bounds = rect;
            _candPan.Refresh();
        }

  

        public BiKeyboardPanel KeyPan
        {
            get { return _keyPan; }
            set { _keyPan = value; }
        }

        public BiListPanel ListPan
        {
            get { return _listPan; }
            set { _listPan = value; }
        }

        public BiCandPanel CandPan
        {
            get { return _candPan; }
            set { _candPan = value; }
        }
    }
}
