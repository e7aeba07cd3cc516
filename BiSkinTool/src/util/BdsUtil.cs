/*
 * Checks that a skin directory contains both the port and land subfolders. If either one is
 * missing, it reports an incompatibility error through BiUtil.handleException and returns false.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using System.Web.UI;

namespace BiSkinTool.util
{
    class BdsUtil
    {
        public static bool checkDirectory(string skinDir)
        {
            if((Directory.Exists(skinDir+@"\port"))
                &&(Directory.Exists(skinDir+@"\land")))
            {
                return true;
            }
            BiUtil.handleException(new Exception("皮肤包不兼容：缺少文件目录“port”或者“land”。"));
            return false;
        }
    }
}
