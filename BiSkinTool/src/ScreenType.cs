using System.ComponentModel;
namespace BiSkinTool
{
    /// <summary>
    /// screen's type to be edited
    /// </summary>
    public enum ScreenType
    {
        /// <summary>
        /// port screen
        /// </summary>
        [Description("port screen")]
        port = 0,
        /// <summary>
        /// landscream
        /// </summary>
        [Description("land screen")]
        land = 1
    };

}
