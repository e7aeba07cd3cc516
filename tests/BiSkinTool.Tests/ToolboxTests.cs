/*
 * Checks the style tool boxes. It applies a colour style to the panel and template styles to a
 * key's normal and pressed states, and checks that they stay after Save. It also covers background
 * entries written to gen.ini, the cutter fitting a large picture, and user templates added to and
 * removed from the program's template folder. AddTemplate stands in for the add dialog, and Paint
 * renders the key panel to a bitmap for pixel checks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BiSkinTool;
using Xunit;

namespace BiSkinTool.Tests
{
    public class ToolboxTests
    {
        /// <summary>
        /// Counts pictures added during the run. The count becomes the blue component of each
        /// colour, so the third added picture is (10,200,3), and a count past 255 makes
        /// Color.FromArgb throw.
        /// </summary>
        private static int s_added;

        /// <summary>
        /// What 添加 does once a picture is chosen and its inner rectangle marked; returns its
        /// thumbnail. Each picture has its own colour, as a removed template's name is used again.
        /// </summary>
        private static Control AddTemplate(BiCustomBoxControl box, out Color colour)
        {
            colour = Color.FromArgb(255, 10, 200, ++s_added);
            Bitmap image = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(colour);
            }
            // The picture becomes a template with inner rectangle (5,5,10,10). LoadTemplates
            // rebuilds the thumbnails, and the new thumbnail is read as the second-last control.
            Skin.Get<TemplateStyle>(box.pictureStyleControl, "_template").AddTemplate(image, new Rectangle(5, 5, 10, 10), TemplateFilePrefix.prefix);
            Skin.Call(box.pictureStyleControl, "LoadTemplates");
            return box.pictureStyleControl.Controls[box.pictureStyleControl.Controls.Count - 2];
        }

        /// <summary>
        /// The keyboard as its panel paints it.
        /// </summary>
        private static Bitmap Paint(BiKeyboardControl kb)
        {
            Bitmap bmp = new Bitmap(kb.BiKeyBoardCantainer.KeyPan.Width, kb.BiKeyBoardCantainer.KeyPan.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // OnPaint is called directly, so the panel draws into the bitmap without being
                // shown.
                Skin.Call(kb.BiKeyBoardCantainer.KeyPan, "OnPaint", new PaintEventArgs(g, new Rectangle(Point.Empty, bmp.Size)));
            }
            return bmp;
        }

        [Fact]
        public void ColourAndTemplateStylesApplyToTheirTargetsAndSurviveSave()
        {
            string skin = Skin.Extract();
            MainForm form = Skin.Open(skin);
            BiIniOPProxy proxy = Skin.Proxy(form);
            BiCssStyle red = new BiCssStyle();
            red.colorNormal = Color.FromArgb(255, 255, 0, 0);
            // Applying the style to the panel box points PANEL BACK_STYLE at a style whose normal
            // colour is opaque red.
            proxy.KeyPanelBox.ApplyStyle(red);
            string panelId = proxy.BiKeyboardControl.refFileItem.categoryList["PANEL"].attrList["BACK_STYLE"].ToRawString();
            Assert.Equal(Color.Red.ToArgb(), proxy.BiKeyboardControl.BiCss.FindStyle(panelId).colorNormal.ToArgb());

            BiConfCategoryItem key = proxy.BiKeyboardControl.refFileItem.GetCatItemList("KEY")[0];
            // The key is selected first so the button boxes act on it. The back box sets its
            // normal slice to tpl3, and the click box adds highlight slice tpl5 while keeping
            // tpl3.
            proxy.OnSelectKeys(new System.Collections.Generic.List<BiConfCategoryItem> { key });
            BiCssStyle template = (BiCssStyle)proxy.ButtonBackBox.pictureStyleControl.Controls[1].Tag;
            proxy.ButtonBackBox.ApplyStyle(template);
            string keyId = key.attrList["BACK_STYLE"].ToRawString();
            Assert.Equal("tpl3", proxy.BiKeyboardControl.BiCss.FindStyle(keyId).refSliceNameNormal);
            proxy.ButtonClickBox.ApplyStyle((BiCssStyle)proxy.ButtonClickBox.pictureStyleControl.Controls[0].Tag);
            BiCssStyle pressed = proxy.BiKeyboardControl.BiCss.FindStyle(key.attrList["BACK_STYLE"].ToRawString());
            Assert.Equal("tpl3", pressed.refSliceNameNormal);
            Assert.Equal("tpl5", pressed.refSliceNameHighLight);
            string fileName = Path.GetFileName(proxy.BiKeyboardControl.refFileItem.fileName);
            string keyName = key.categoryName;

            // After Save, the file and key are looked up again by name. The template pictures must
            // now exist in the skin's port folder.
            Skin.Call(form, "Save");
            BiConfFileItem file = proxy.BiKeyboardControl.refFileItem;
            Assert.EndsWith(fileName, file.fileName);
            Assert.Equal(panelId, file.categoryList["PANEL"].attrList["BACK_STYLE"].ToRawString());
            BiCssStyle saved = proxy.BiKeyboardControl.BiCss.FindStyle(file.categoryList[keyName].attrList["BACK_STYLE"].ToRawString());
            Assert.Equal("tpl5", saved.refSliceNameHighLight);
            Assert.True(File.Exists(skin + "/port/tpl3.til") && File.Exists(skin + "/port/tpl5.png"));
        }

        [Fact]
        public void BackgroundEntryGoesToGenIni()
        {
            string skin = Skin.Extract();
            MainForm form = Skin.Open(skin);
            BiIniOPProxy proxy = Skin.Proxy(form);
            BiKeyboardControl kb = proxy.BiKeyboardControl;
            // Clicking the first background entry sets both PANEL and CAND BACK_STYLE. Save writes
            // both ids into gen.ini, pointing at the tpl0 and tpl1 styles.
            Skin.Call(proxy.BackBox.bgControl.Controls[0], "OnClick", System.EventArgs.Empty);
            Skin.Call(form, "Save");
            string gen = File.ReadAllText(skin + "/" + proxy.ScreenType + "/gen.ini");
            string panel = kb.refFileItem.categoryList["PANEL"].attrList["BACK_STYLE"].ToRawString();
            string cand = kb.refFileItem.categoryList["CAND"].attrList["BACK_STYLE"].ToRawString();
            Assert.Contains("BACK_STYLE=" + panel, gen);
            Assert.Contains("BACK_STYLE=" + cand, gen);
            Assert.Equal("tpl0", kb.BiCss.FindStyle(panel).refSliceNameNormal);
            Assert.Equal("tpl1", kb.BiCss.FindStyle(cand).refSliceNameNormal);
        }

        [Fact]
        public void PictureLargerThanTheCutterIsShownWhole()
        {
            // A 900x820 picture in a 400x320 cutter must end up with an image control no larger
            // than 400x320.
            EditStyleLib.CutControl cut = new EditStyleLib.CutControl(new Bitmap(900, 820), 400, 320);
            Assert.True(cut.imgControl.Width <= 400 && cut.imgControl.Height <= 320);
        }

        [Fact]
        public void TemplateAddedFromPictureAndRemoved()
        {
            MainForm form = Skin.Open(Skin.Extract());
            string css = Skin.Bin + "\\res\\template\\test.css";
            // The test works on a copy of list.css, which it deletes at the end.
            File.Copy(Skin.Bin + "/res/template/list.css", css.Replace('\\', '/'), true);
            TemplateStyle template = new TemplateStyle(css, Skin.Proxy(form));
            template.LoadStyle();
            int count = template.CssStyleList.Count;
            template.AddTemplate(new Bitmap(20, 20), new Rectangle(5, 5, 10, 10), TemplateFilePrefix.prefix);
            template.LoadStyle();
            BiCssStyle added = template.CssStyleList[count];
            // The new template is appended after the existing ones, marked as from the user, and
            // keeps its inner rectangle. Its picture is written to res/template, and removing the
            // template deletes both the style and the picture.
            Assert.True(added.fromUser);
            Assert.Equal(new Rectangle(5, 5, 10, 10), added.sliceNormal.innerRect);
            string png = Skin.Bin + "/res/template/" + added.refSliceNameNormal + ".png";
            Assert.True(File.Exists(png));

            template.removeTemplate(added);
            template.LoadStyle();
            Assert.Equal(count, template.CssStyleList.Count);
            Assert.False(File.Exists(png));
            File.Delete(css.Replace('\\', '/'));
        }

        [Fact]
        public void TemplateAddedOnOneScreenAppliesOnAnother()
        {
            MainForm form = Skin.Open(Skin.Extract());
            BiIniOPProxy proxy = Skin.Proxy(form);
            ListBox files = (ListBox)proxy.biSkinListControl.Controls[0];
            // The template is added while the last file is shown and applied after switching to
            // the first. Pixel (1,1) must then show its colour, and the context menu removes it
            // afterwards.
            files.SelectedIndex = files.Items.Count - 1;
            Color colour;
            Control thumb = AddTemplate(proxy.KeyPanelBox, out colour);
            files.SelectedIndex = 0;
            Skin.Call(thumb, "OnClick", EventArgs.Empty);
            Assert.Equal(colour.ToArgb(), Paint(proxy.BiKeyboardControl).GetPixel(1, 1).ToArgb());
            thumb.ContextMenu.MenuItems[0].PerformClick();
        }

        [Fact]
        public void TemplateRemovedFromToolBoxStaysInTheSkinThatUsesIt()
        {
            string skin = Skin.Extract();
            MainForm form = Skin.Open(skin);
            BiIniOPProxy proxy = Skin.Proxy(form);
            Color colour;
            Control thumb = AddTemplate(proxy.KeyPanelBox, out colour);
            // The name is read before removal because the style names the picture file.
            string name = ((BiCssStyle)thumb.Tag).refSliceNameNormal;
            Skin.Call(thumb, "OnClick", EventArgs.Empty);
            // Removing the template after it was applied deletes its picture from the program's
            // template folder.
            thumb.ContextMenu.MenuItems[0].PerformClick();
            Assert.False(File.Exists(Skin.Bin + "/res/template/" + name + ".png"));

            // MainForm's Save does this, then reloads the board.
            proxy.BiKeyboardControl.Save(skin, proxy);
            // The saved skin keeps its own copy of the picture and its .til in port, and after
            // Save reloads the board the panel still paints in the template's colour.
            Assert.True(File.Exists(skin + "/port/" + name + ".png") && File.Exists(skin + "/port/" + name + ".til"));
            Skin.Call(form, "Save");
            Assert.Equal(colour.ToArgb(), Paint(proxy.BiKeyboardControl).GetPixel(1, 1).ToArgb());
        }
    }
}
