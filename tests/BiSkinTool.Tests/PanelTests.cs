/*
 * Checks the panels around the keyboard view: choosing a file in the skin list, selecting a key
 * with the mouse, editing attributes in the property grid, and the GroupPanel that keeps one page
 * open at a time.
 */
using System.Linq;
using System.Windows.Forms;
using BiSkinTool;
using BiSkinTool.ToolBox;
using Xunit;

namespace BiSkinTool.Tests
{
    public class PanelTests
    {
        [Fact]
        public void ChoosingAListedFileLoadsItsScreenKeyboardAndCategories()
        {
            MainForm form = Skin.Open(Skin.Extract());
            BiIniOPProxy proxy = Skin.Proxy(form);
            ListBox list = (ListBox)proxy.biSkinListControl.Controls[0];
            // The sample lists three keyboard files. The landscape one is found by its "land"
            // prefix rather than by a fixed index.
            Assert.Equal(3, list.Items.Count);
            int land = Enumerable.Range(0, list.Items.Count).First(i => list.Items[i].ToString().StartsWith("land"));
            list.SelectedIndex = land;
            // Selecting it switches the proxy to landscape and loads that file into the keyboard
            // view. The key panel is sized from PANEL SIZE "760,220", and the category list box
            // gets the same file item.
            Assert.Equal(ScreenType.land, proxy.ScreenType);
            Assert.Contains("land", proxy.BiKeyboardControl.refFileItem.fileName);
            Assert.Equal("760,220", proxy.BiKeyboardControl.refFileItem.categoryList["PANEL"].attrList["SIZE"].ToRawString());
            Assert.Equal(760, proxy.BiKeyboardControl.BiKeyBoardCantainer.KeyPan.Width);
            Assert.Same(proxy.BiKeyboardControl.refFileItem, proxy.PropertiesControl.categoryListBox._fileItem);
        }

        [Fact]
        public void KeysChosenOnOneFileAreForgottenWhenAnotherIsLoaded()
        {
            MainForm form = Skin.Open(Skin.Extract());
            BiIniOPProxy proxy = Skin.Proxy(form);
            BiKeyLable key = proxy.BiKeyboardControl.BiKeyBoardCantainer.KeyPan.Controls.OfType<BiKeyLable>().Last();
            // A left mouse-down selects the key, and its Tag is the one selected item. Choosing
            // another file then clears the selection to null.
            Skin.Call(key, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.Same(key.Tag, proxy.SelectedKeyItems.Single());
            ((ListBox)proxy.biSkinListControl.Controls[0]).SelectedIndex = 2;
            Assert.Null(proxy.SelectedKeyItems);
        }

        [Fact]
        public void AttributeEditedInGridKeepsValidValueAndFallsBackOnInvalid()
        {
            MainForm form = Skin.Open(Skin.Extract());
            BiIniOPProxy proxy = Skin.Proxy(form);
            BiCategoryListBox categories = proxy.PropertiesControl.categoryListBox;
            categories.SelectedIndex = Enumerable.Range(0, categories.Items.Count).First(i => categories.Items[i].ToString() == "PANEL");
            DataGridView grid = proxy.PropertiesControl.dgAttrList;
            DataGridViewRow size = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == "SIZE");
            BiAttrType attr = (BiAttrType)size.Tag;

            // A valid "500,300" is stored and resizes the key panel to 500 wide. "abc" makes the
            // attribute fall back to its default, and the cell is rewritten with the attribute's
            // display text.
            size.Cells[1].Value = "500,300";
            Assert.Equal("500,300", attr.ToRawString());
            Assert.Equal(500, proxy.BiKeyboardControl.BiKeyBoardCantainer.KeyPan.Width);
            size.Cells[1].Value = "abc";
            Assert.Equal(attr.DefaultValue(), attr.ToRawString());
            Assert.Equal(attr.ToString(), size.Cells[1].Value);
            DataGridViewRow back = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == "BACK_STYLE");
            // Clearing the BACK_STYLE cell leaves the invalid marker in it.
            back.Cells[1].Value = null;
            Assert.Equal(BiAttrType.s_strINVALID, back.Cells[1].Value);
        }

        [Fact]
        public void GroupPanelOpensOnePageAtATime()
        {
            GroupPanel panel = new GroupPanel();
            panel.Size = new System.Drawing.Size(200, 300);
            panel.TabHeight = 20;
            panel.TabPages.AddRange(new BiSkinTool.ToolBox.TabPage[] { new BiSkinTool.ToolBox.TabPage("a"), new BiSkinTool.ToolBox.TabPage("b"), new BiSkinTool.ToolBox.TabPage("c") });
            panel.SelectedIndex = 1;
            // With 300 px of height and 20 px tabs, the closed pages take 20 each and the open one
            // gets 300-2*20=260. The third page's top is 20+260=280.
            Assert.Equal(new[] { 20, 260, 20 }, panel.TabPages.Cast<BiSkinTool.ToolBox.TabPage>().Select(p => p.Height));
            Assert.Equal(280, panel.TabPages[2].Top);
            panel.SelectedIndex = 0;
            Assert.Equal(new[] { 260, 20, 20 }, panel.TabPages.Cast<BiSkinTool.ToolBox.TabPage>().Select(p => p.Height));
        }
    }
}
