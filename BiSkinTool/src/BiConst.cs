/*
 * Holds relative paths for the backup, template, skin and working folders, each starting with a
 * backslash. It also lists the image file names kept under the bdi folder and defines an attribute
 * key name.
 */
namespace BiSkinTool
{
    public struct BiConst
    {
        public const string BackupFile = @"\work\backup\backup.zip";
        public const string BackupFolder = @"\work\backup\backup";
        public const string TemplateFolder = @"\res\skin";
        public const string WorkingFolder = @"\work\CurrentProject";
        public const string Template = @"\res\template";
        public const string BdiImgFolder = @"\work\bdi";
        /// <summary>
        /// Names of the five images expected in BdiImgFolder.
        /// </summary>
        public static readonly string[] BdiImgs = {"checked@2x.png", "contact@2x.png","input@2x.png",
        "notchecked@2x.png","tip@2x.png"};
    }

    public struct AttrKey
    {
        public static readonly string FORE_STYLE = "FORE_STYLE";
    }
}
