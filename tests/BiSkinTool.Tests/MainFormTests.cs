/*
 * Exercises the main window through reflection. It imports .bds and .bdi packages into the work
 * folder, resets edits, saves, exports back to a zip, and writes style properties to the CSS file.
 * The helpers read one zip entry's text, and read or move the first KEY's VIEW_RECT through the
 * form's proxy.
 */
using System.IO;
using BiSkinTool;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace BiSkinTool.Tests
{
    public class MainFormTests
    {
        private static string Work
        {
            get { return Skin.Bin + "/work/CurrentProject"; }
        }

        private static string Entry(string zip, string name)
        {
            using (ZipFile file = new ZipFile(zip))
            {
                ZipEntry entry = file.GetEntry(name);
                // Returns null when the entry is absent, which lets a test assert that a file was
                // left out of an export.
                return entry == null ? null : new StreamReader(file.GetInputStream(entry)).ReadToEnd();
            }
        }

        private static string FirstKeyRect(MainForm form)
        {
            return Skin.Proxy(form).BiKeyboardControl.refFileItem.GetCatItemList("KEY")[0].attrList["VIEW_RECT"].ToRawString();
        }

        private static void MoveFirstKey(MainForm form)
        {
            Skin.Proxy(form).BiKeyboardControl.refFileItem.GetCatItemList("KEY")[0].attrList["VIEW_RECT"].Value = "1,1,9,9";
        }

        [Fact]
        public void StartsFromAnotherWorkingFolder()
        {
            // With a temp folder as the current directory, constructing the form and loading its
            // group panel must still succeed and leave an icon set.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            MainForm form = new MainForm();
            Skin.Call(form, "LoadGroupPanel");
            Assert.NotNull(form.Icon);
        }

        [Fact]
        public void ImportedSkinIsSavedResetAndExported()
        {
            MainForm form = Skin.Open(null);
            Skin.Call(form, "ImportBds", Skin.Sample);
            Assert.EndsWith("work\\CurrentProject", form.SkinDir);
            string original = FirstKeyRect(form);

            MoveFirstKey(form);
            // Resetting before any save brings back the imported rectangle.
            Skin.Call(form, "重置ToolStripMenuItem_Click", null, null);
            Assert.Equal(original, FirstKeyRect(form));

            MoveFirstKey(form);
            Skin.Call(form, "Save");
            Assert.Equal("1,1,9,9", FirstKeyRect(form));
            // Save keeps the moved rectangle. Resetting to the very first state then discards it
            // as well and returns to the imported value.
            Skin.Call(form, "重置到最初ToolStripMenuItem_Click", null, null);
            Assert.Equal(original, FirstKeyRect(form));

            MoveFirstKey(form);
            string dest = Path.GetTempPath() + "biskin-out-" + System.Guid.NewGuid().ToString("N") + ".bds";
            // Setting the private destination lets Export write to a fresh temp file.
            Skin.Set(form, "_destFile", dest);
            Skin.Call(form, "Save");
            Skin.Call(form, "Export");
            Assert.NotNull(Entry(dest, "demo.png"));
            Assert.Contains("Name=" + Path.GetFileNameWithoutExtension(dest), Entry(dest, "Info.txt"));
            // The exported zip must hold demo.png, an Info.txt whose Name is the destination's
            // file name without extension, and the current keyboard file under port/ with the
            // saved rectangle.
            Assert.Contains("VIEW_RECT=1,1,9,9", Entry(dest, "port/" + Path.GetFileName(Skin.Proxy(form).BiKeyboardControl.refFileItem.fileName)));
        }

        [Fact]
        public void StyleFontNameAndBorderColourAreSavedBack()
        {
            string skin = Skin.Extract();
            string css = skin + "/port/default.css";
            // Two properties are inserted right after the [STYLE2] header, and after Save both
            // must still be in the file.
            File.WriteAllText(css, File.ReadAllText(css).Replace("[STYLE2]", "[STYLE2]\r\nFONT_NAME=Serif\r\nBORDER_COLOR=FF102030"));
            MainForm form = Skin.Open(skin);
            Skin.Call(form, "Save");
            string saved = File.ReadAllText(css);
            Assert.Contains("FONT_NAME=Serif", saved);
            Assert.Contains("BORDER_COLOR=FF102030", saved);
        }

        [Fact]
        public void BdiSkinKeepsItsIphonePicturesOnlyInTheExport()
        {
            string bdi = Path.GetTempPath() + "biskin-" + System.Guid.NewGuid().ToString("N") + ".bdi";
            string root = Path.GetTempPath() + "biskin-bdi-" + System.Guid.NewGuid().ToString("N");
            // The .bdi is built by hand: the sample skin goes under skin/, plus a skin/res picture
            // named with the @2x suffix.
            BackEdit.ExtractZip(Skin.Sample, root + "/skin");
            Directory.CreateDirectory(root + "/skin/res");
            File.WriteAllText(root + "/skin/res/checked@2x.png", "iphone");
            BackEdit.ZipDir(root, bdi);

            MainForm form = Skin.Open(null);
            Skin.Call(form, "ImportBds", bdi);
            Assert.EndsWith("skin", form.SkinDir);
            // On import such pictures are set aside in work/bdi, and Save does not put them back
            // into the project. Only Export restores them with their content intact, and a .bdi
            // export carries no demo.png.
            Assert.True(File.Exists(Skin.Bin + "/work/bdi/checked@2x.png"));
            Skin.Call(form, "Save");
            Assert.False(File.Exists(Work + "/skin/res/checked@2x.png"));

            string dest = Path.GetTempPath() + "biskin-out-" + System.Guid.NewGuid().ToString("N") + ".bdi";
            Skin.Set(form, "_destFile", dest);
            Skin.Call(form, "Export");
            Assert.Equal("iphone", Entry(dest, "skin/res/checked@2x.png"));
            Assert.Null(Entry(dest, "demo.png"));
        }
    }
}
