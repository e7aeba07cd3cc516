/*
 * Holds one background style: its name, an icon with its own name and image, candidate and
 * key-panel BiCssStyle settings, and a fromUser flag starting false.
 */
using System.Drawing;

namespace BiSkinTool
{
    public class BackGroudStyle
    {
        public class MyIcon
        {
            public string name;        //表格风格图标名;
            public Image icon;
        };
        public string styleName ;           //表格风格名
        public BackGroudStyle.MyIcon myIcon = new BackGroudStyle.MyIcon() ;
        public BiCssStyle  cand = new BiCssStyle();         //候选风格名;
        public BiCssStyle  keyPanel = new BiCssStyle();       //数字键盘
        public bool fromUser = false;
    } ;
}
