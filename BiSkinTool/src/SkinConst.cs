namespace BiSkinTool
{
    //---------------------------------------------------------
    // constant
    //---------------------------------------------------------
    /// <summary>
    /// skin suffixes
    /// </summary>
    public struct SkinType
    {
        /// <summary>
        /// Each suffix includes its leading dot, which is the same form Path.GetExtension returns.
        /// </summary>
        public const string Android = ".bds";
        public const string iPhone = ".bdi";
    }

    /// <summary>
    /// css template paths
    /// </summary>
    public struct TemplateCss
    {
        /// <summary>
        /// These paths begin with a backslash and are meant to be appended to a base directory, not
        /// used on their own.
        /// </summary>
        public const string backGroud = @"\res\template\backGroud.css";
        public const string btnBack = @"\res\template\btnBack.css";
        public const string cand = @"\res\template\cand.css";
        public const string list = @"\res\template\list.css";
        public const string btnFore = @"\res\template\btnFore.css";
        public const string btnClick = @"\res\template\btnClick.css";
        public const string keyPanel = @"\res\template\keyPanel.css";
    }

    /// <summary>
    /// Every template picture's name starts with prefix followed by a number (tpl0, tpl1...);
    /// suffix is added when such a name is written into a skin's css.
    /// </summary>
    public struct TemplateFilePrefix
    {
        public const string prefix = "tpl";
        public const string suffix = "";
    }
}
