/*
 * Handles .css files: adding or deleting a STYLE row adjusts the GLOBAL category's STYLE_NUM
 * count.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinTool
{
    public class BiCssOPProxy:BiOperationProxy
    {
        public BiCssOPProxy()
        {
            _relateAttrs.Add("STYLE", new KeyValuePair<string, string>("GLOBAL", "STYLE_NUM"));
        }
    }
}
