/*
 * Checks the configuration layer in two ways. It checks how attribute types described for ".ini"
 * files read enum, style and rectangle values. It also checks that saving a keyboard file keeps
 * values owned by the generated configuration out of that file while they still load back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BiSkinTool;
using Xunit;

namespace BiSkinTool.Tests
{
    public class ConfTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the working folder is set and the type
        /// descriptions are loaded before every test, ahead of the lookups below.
        /// </summary>
        public ConfTests()
        {
            Directory.SetCurrentDirectory(Skin.Bin);
            BiConfMgr.IniTypeInfo();
        }

        [Fact]
        public void EnumStyleAndRectAttributesReadTheirValues()
        {
            BiXmlFileItem ini = BiConfMgr.FindConfFile(".ini");
            Assert.True(ini._xmlCategoryItemList["KEY"]._bRepeat);
            BiAttrType type = BiAttrType.CreateAttr(ini._xmlCategoryItemList["CAND"]._items["TYPE"], null);
            // An enum value is set in its display form "raw:label". ToRawString keeps only the
            // part before the colon, so "2:键盘上方" gives "2", while ToString returns the whole
            // display text.
            type.Value = "2:键盘上方";
            Assert.Equal("2", type.ToRawString());
            Assert.Equal("2:键盘上方", type.ToString());

            // The style attribute gets a lookup from raw style id to display text, so setting
            // "3:STYLE3" stores raw "3".
            Dictionary<string, string> styles = new Dictionary<string, string> { { "3", "3:STYLE3" } };
            BiAttrType style = BiAttrType.CreateAttr(ini._xmlCategoryItemList["KEY"]._items["BACK_STYLE"], styles);
            style.Value = "3:STYLE3";
            Assert.Equal("3", style.ToRawString());
            Assert.Equal("3:STYLE3", style.ToString());

            BiAttrRect rect = (BiAttrRect)BiAttrType.CreateAttr(ini._xmlCategoryItemList["KEY"]._items["VIEW_RECT"], null);
            rect.Value = "1,2,3,4";
            // A rectangle needs four comma-separated numbers. "1,2,3" throws ArgumentException,
            // and the earlier "1,2,3,4" is still what ToRect returns afterwards.
            Assert.Throws<ArgumentException>(() => rect.Value = "1,2,3");
            Assert.Equal(new System.Drawing.Rectangle(1, 2, 3, 4), rect.ToRect());
        }

        [Fact]
        public void KeyboardFileSaveLeavesGenValuesInGenIni()
        {
            string port = Skin.Extract() + "\\port";
            BiConfFileItem.CleanGenConf();
            BiConfMgr mgr = new BiConfMgr();
            Dictionary<string, string> styles = new BiCss(port + "\\default.css").StyleList;
            mgr.LoadKeyboardConfs(port, ".ini", styles, ScreenType.port);
            BiConfFileItem file = mgr.GetConfFile("9key.ini");
            file.LoadConfFile();
            BiAttrType back = file.categoryList["PANEL"].attrList["BACK_STYLE"];
            Assert.Equal("1", back.ToRawString());
            // BACK_STYLE reads "1" but is marked as belonging to the generated configuration,
            // which is what the save below must respect.
            Assert.Equal(BiBelongTo.eGen, back.belongTo);

            file.Save(null, null);
            string text = File.ReadAllText(port + "\\9key.ini");
            // Neither OFFSET keys nor BACK_STYLE=1 may appear in 9key.ini. After a clean reload,
            // KEY_NUM is still 12 and BACK_STYLE is still 1, so BACK_STYLE comes back from the
            // generated configuration, not from the keyboard file.
            Assert.DoesNotContain("OFFSET", text);
            Assert.DoesNotContain("BACK_STYLE=1", text);
            BiConfFileItem.CleanGenConf();
            BiConfMgr reloaded = new BiConfMgr();
            reloaded.LoadKeyboardConfs(port, ".ini", styles, ScreenType.port);
            BiConfFileItem again = reloaded.GetConfFile("9key.ini");
            again.LoadConfFile();
            Assert.Equal("12", again.categoryList["PANEL"].attrList["KEY_NUM"].ToRawString());
            Assert.Equal("1", again.categoryList["PANEL"].attrList["BACK_STYLE"].ToRawString());
        }
    }
}
