using System.Drawing;
using System.IO;
using BiSkinTool;
using Xunit;

namespace BiSkinTool.Tests
{
    public class ToolboxTests
    {
        [Fact]
        public void ColourAndTemplateStylesApplyToTheirTargetsAndSurviveSave()
        {
            string skin = Skin.Extract();
            MainForm form = Skin.Open(skin);
            BiIniOPProxy proxy = Skin.Proxy(form);
            BiCssStyle red = new BiCssStyle();
            red.colorNormal = Color.FromArgb(255, 255, 0, 0);
            proxy.KeyPanelBox.ApplyStyle(red);
            string panelId = proxy.BiKeyboardControl.refFileItem.categoryList["PANEL"].attrList["BACK_STYLE"].ToRawString();
            Assert.Equal(Color.Red.ToArgb(), proxy.BiKeyboardControl.BiCss.FindStyle(panelId).colorNormal.ToArgb());

            BiConfCategoryItem key = proxy.BiKeyboardControl.refFileItem.GetCatItemList("KEY")[0];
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
        public void TemplateAddedFromPictureAndRemoved()
        {
            MainForm form = Skin.Open(Skin.Extract());
            string css = Skin.Bin + "\\res\\template\\test.css";
            File.Copy(Skin.Bin + "/res/template/list.css", css.Replace('\\', '/'), true);
            TemplateStyle template = new TemplateStyle(css, Skin.Proxy(form));
            template.LoadStyle();
            int count = template.CssStyleList.Count;
            template.AddTemplate(new Bitmap(20, 20), new Rectangle(5, 5, 10, 10), TemplateFilePrefix.prefix);
            template.LoadStyle();
            BiCssStyle added = template.CssStyleList[count];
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
    }
}
