/*
 * Handles .pop files: adding or deleting an ICON row adjusts the GLOBAL category's ICON_NUM count.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinTool
{
    public class BiPopOPProxy : BiOperationProxy
    {
        public BiPopOPProxy()
        {
            _relateAttrs.Add("ICON", new KeyValuePair<string, string>("GLOBAL", "ICON_NUM"));
        }
    }
}
