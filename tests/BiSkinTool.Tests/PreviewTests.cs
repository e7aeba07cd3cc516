/*
 * Checks how the loaded keyboard is built and drawn. There is one label per KEY section, and
 * styles are painted with their offsets. A folder without gen.ini still loads. Grid rows added or
 * deleted add or remove keys and change KEY_NUM, and a moved key reaches its VIEW_RECT cell.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BiSkinTool;
using Xunit;

namespace BiSkinTool.Tests
{
    public class PreviewTests
    {
        private static List<BiKeyLable> Keys(BiKeyboardControl kb)
        {
            return kb.BiKeyBoardCantainer.KeyPan.Controls.OfType<BiKeyLable>().ToList();
        }

        [Fact]
        public void LoadedKeyboardDrawsEachKeyWithItsStylesAndGenOffsets()
        {
            MainForm form = Skin.Open(Skin.Extract());
            BiKeyboardControl kb = Skin.Proxy(form).BiKeyboardControl;
            List<BiKeyLable> keys = Keys(kb);
            // One label is created for each KEY section, and the candidate file is loaded as well.
            Assert.Equal(kb.refFileItem.GetCatItemList("KEY").Count, keys.Count);
            Assert.NotNull(kb.candFileItem);

            BiKeyLable key = keys[0];
            Rectangle r = key.Bounds;
            Bitmap bmp = new Bitmap(kb.BiKeyBoardCantainer.KeyPan.Width, kb.BiKeyBoardCantainer.KeyPan.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                key.DrawStyles(g);
            }
            // Pixels are sampled relative to the key's centre in panel coordinates, since the
            // bitmap has the panel's size.
            int cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
            // FORE_STYLE 5,6 with POS_TYPE 1,2: the dot moves up by OFFSET1 (0,-10), the bar down by OFFSET2 (0,12).
            Assert.Equal(Color.FromArgb(20, 20, 20).ToArgb(), bmp.GetPixel(cx, cy - 10).ToArgb());
            Assert.Equal(Color.FromArgb(200, 40, 40).ToArgb(), bmp.GetPixel(cx, cy + 12).ToArgb());
            // The centre must not carry the bar's colour, so the bar was drawn at its offset, not
            // at the centre.
            Assert.NotEqual(Color.FromArgb(200, 40, 40).ToArgb(), bmp.GetPixel(cx, cy).ToArgb());
        }

        [Fact]
        public void KeyboardFolderWithoutGenIniIsReportedThenLoadedAndDrawn()
        {
            string skin = Skin.Extract();
            // Without gen.ini, loading reports it in a modal window that the timer closes. All
            // keys must still load, and the first one must draw without throwing.
            File.Delete(skin + "/port/gen.ini");
            Skin.PressOkOnNextMessageBox();
            MainForm form = Skin.Open(skin);
            BiKeyboardControl kb = Skin.Proxy(form).BiKeyboardControl;
            Assert.Equal(kb.refFileItem.GetCatItemList("KEY").Count, Keys(kb).Count);
            using (Graphics g = Graphics.FromImage(new Bitmap(kb.BiKeyBoardCantainer.KeyPan.Width, kb.BiKeyBoardCantainer.KeyPan.Height)))
            {
                Keys(kb)[0].DrawStyles(g);
            }
            // Clicking the first background entry must then give PANEL BACK_STYLE a style whose
            // normal slice is tpl0.
            Skin.Call(Skin.Proxy(form).BackBox.bgControl.Controls[0], "OnClick", System.EventArgs.Empty);
            Assert.Equal("tpl0", kb.BiCss.FindStyle(kb.refFileItem.categoryList["PANEL"].attrList["BACK_STYLE"].ToRawString()).refSliceNameNormal);
        }

        /// <summary>
        /// Raises the grid event that Mono does not raise for a user's row.
        /// </summary>
        private static void Raise(BiCategoryDataGridView grid, string handler, System.EventArgs e)
        {
            // The handler is found by name and by the exact event-args type, then invoked with the
            // grid as sender.
            typeof(BiCategoryDataGridView).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(object), e.GetType() }, null).Invoke(grid, new object[] { grid, e });
        }

        [Fact]
        public void KeyRowAddedOrDeletedInTheGridAddsOrRemovesItsKeyAndCounter()
        {
            MainForm form = Skin.Open(Skin.Extract());
            BiIniOPProxy proxy = Skin.Proxy(form);
            BiConfFileItem file = proxy.BiKeyboardControl.refFileItem;
            BiCategoryDataGridView grid = proxy.PropertiesControl.dgvCats;
            int count = Keys(proxy.BiKeyboardControl).Count;
            // A row typed into the grid's new row: it has no Tag, and a new row follows it.
            DataGridViewRow typed = new DataGridViewRow();
            // The row has a Tag while it is inserted and none afterwards. When the handler runs,
            // it finds an untagged row just before the new row.
            typed.Tag = grid;
            grid.Rows.Insert(grid.NewRowIndex, typed);
            typed.Tag = null;
            Raise(grid, "OnRowsAdded", new DataGridViewRowsAddedEventArgs(grid.NewRowIndex, 1));
            Assert.Equal(count + 1, Keys(proxy.BiKeyboardControl).Count);
            // The added row creates a key and raises KEY_NUM by one, and the row is named KEY plus
            // the new count, e.g. KEY13 after 12 keys. Deleting it restores both.
            Assert.Equal((count + 1).ToString(), file.categoryList["PANEL"].attrList["KEY_NUM"].ToRawString());

            DataGridViewRow added = grid.Rows[grid.NewRowIndex - 1];
            Assert.Equal("KEY" + (count + 1), added.Cells[0].Value);
            grid.Rows.Remove(added);
            Raise(grid, "OnUserDeletedRow", new DataGridViewRowEventArgs(added));
            Assert.Equal(count, Keys(proxy.BiKeyboardControl).Count);
            Assert.Equal(count.ToString(), file.categoryList["PANEL"].attrList["KEY_NUM"].ToRawString());
        }

        [Fact]
        public void KeyMovedReachesItsRowInTheGrid()
        {
            MainForm form = Skin.Open(Skin.Extract());
            BiIniOPProxy proxy = Skin.Proxy(form);
            BiKeyLable key = Keys(proxy.BiKeyboardControl)[0];
            BiConfCategoryItem cat = (BiConfCategoryItem)key.Tag;
            // Moving the label writes its bounds back as "x,y,width,height", and the first grid
            // row shows the same text.
            key.Location = new Point(key.Left + 7, key.Top + 5);
            string rect = cat.attrList["VIEW_RECT"].ToRawString();
            Assert.Equal(string.Format("{0},{1},{2},{3}", key.Left, key.Top, key.Width, key.Height), rect);
            Assert.Equal(rect, proxy.PropertiesControl.dgvCats.Rows[0].Cells["VIEW_RECT"].Value);
        }
    }
}
