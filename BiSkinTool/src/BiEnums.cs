/*
 * Declares the enumerations the skin tool shares: the kinds of attribute value, where an attribute
 * belongs, the panel groups, and a fixed palette of named colors. Each member has an explicit
 * integer value, so casts between these enums and int use those numbers rather than the member
 * order.
 */
namespace BiSkinTool
{
    /// <summary>
    /// type of the attribute
    /// </summary>
    public enum BiType
    {
        eString = 0,
        eColor = 1,
        eInt = 2,
        eEnum = 3,
        ePoint = 4,
        eRect = 5,
        eScale = 6,
        // 外部结构
        eExternal = 7,
        eStyle = 8,
        eForeStyle = 9
    }

    public enum BiBelongTo
    {
        eDefualt = 0,
        eGen = 1,
        eSubFile = 2
    }

    /// <summary>
    /// group panel type
    /// </summary>
    public enum GroupPanels
    {
        backGroud = 0,
        keyPanel = 1,
        cand = 2,
        list = 3,
        buttonBack = 4,
        buttonFore = 5,
        buttonClick = 6
    }

    /// <summary>
    /// color value in enum
    /// </summary>
    public enum MyColors
    {
        /// <summary>
        /// Numbering begins at 1, so a MyColors left at its default value of 0 matches no named
        /// member.
        /// </summary>
        Black = 1,
        DarkGray = 2,
        DarkRed = 3,
        Red = 4,
        Orange = 5,
        Yellow = 6,
        White = 7,
        LightGray = 8,
        Brown = 9,
        Pink = 10,
        Gold = 11,
        LightYellow = 12,
        Green = 13,
        Blue = 14,
        Indigo = 15,
        Purple = 16,
        Violet = 17,
        GoldEnrod = 18,
        Lime = 19,
        LightBlue = 20,
        MediumSlateBlue = 21,
        DeepPink = 22,
        Lavender = 23,
        Khaki = 24
    }
}
