using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// The candidate bar: its Tag is the keyboard's CAND category; the icons come from the .cnd.
    /// Its parent draws it, in the parent's coordinates.
    /// </summary>
    public class BiCandPanel : Panel
    {
        private BiConfFileItem _cand;

        public void SetCand(Size size, BiConfFileItem cand)
        {
            Size = size;
            _cand = cand;
        }

        public void DrawCand(Graphics g)
        {
            BiConfCategoryItem catItem = (BiConfCategoryItem)Tag;
            BiKeyLable.DrawStyle(Bounds, g, catItem.attrList["BACK_STYLE"].ToRawString(), true);
            foreach (BiConfCategoryItem icon in _cand.GetCatItemList("ICON"))
            {
                Rectangle rect = ((BiAttrRect)icon.attrList["VIEW_RECT"]).ToRect();
                rect.Offset(Location);
                foreach (string style in icon.attrList["FORE_STYLE"].ToRawString().Split(','))
                {
                    BiKeyLable.DrawStyle(rect, g, style, true);
                }
            }
        }
    }

    /// <summary>
    /// The list bar of the keyboard's LIST category, drawn by its parent.
    /// </summary>
    public class BiListPanel : Panel
    {
        private BiConfCategoryItem _list;

        public Size SetList(BiConfCategoryItem catItem)
        {
            _list = catItem;
            Point size = ((BiAttrPoint)catItem.attrList["SIZE"]).ToPoint();
            return new Size(size.X, size.Y);
        }

        public void DrawList(Graphics g)
        {
            BiKeyLable.DrawStyle(Bounds, g, _list.attrList["BACK_STYLE"].ToRawString(), true);
        }
    }
}
