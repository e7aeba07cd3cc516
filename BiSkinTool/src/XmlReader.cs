/*
 * Parses the Style.xml schema into a list of file types. Each file element under Root needs
 * output_name, the extension that FindConfFile matches. Its says/attr entries fill a
 * name-to-description map, and each attrs/type element becomes a category, repeated when repeat is
 * "1", with one item per attr child giving a name and type. Malformed elements are reported in a
 * message box and skipped, and a missing schema file ends the process.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace BiSkinTool
{
    public class BiXmlAttrItemList : Dictionary<string, BiXmlAttrItem>
    {
    }
    public class BiXmlCategoryItemList : Dictionary<string, BiXmlCategoryItem>
    {
    }


    public class BiXmlFileList : List<BiXmlFileItem>
    {
    }


    /// <summary>
    /// psvalue"desc" for every attr
    /// </summary>
    public class BiXmlAttrItemDescDef
    {
        /// <summary>
        /// Description text of a schema attribute; strDesc is virtual so derived description types
        /// can supply it differently. BiAttrEnum shows this text as the list of allowed values.
        /// </summary>
        protected string _strDesc;

        public virtual string strDesc
        {
            get
            {
                return _strDesc;
            }
            set
            {
                _strDesc = value;
            }
        }
    }


    public class BiXmlParser
    {
        #region 用XMLDocument的方式来做(建议不要用，尤其是不要对正式的工具XML文件进行修改)
        /// <summary>
        /// Only FileNotFoundException is handled here. A parse error, or a document without a Root
        /// element, propagates to the caller, and IniTypeInfo() then reports it and exits.
        /// </summary>
        public BiXmlFileList Load(string strFilePath)
        {
                BiXmlFileList confFileList=new BiXmlFileList();
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(strFilePath);
                XmlNode rootNode = xmlDoc.SelectSingleNode("Root");
                XmlNodeList nodeTableAttrList = rootNode.SelectNodes("file");
                foreach (XmlNode xmlNode_TableAttr in nodeTableAttrList)
                {
                    XmlAttribute firstAttr = xmlNode_TableAttr.Attributes["output_name"];
                    if (firstAttr == null)
                    {
                        MessageBox.Show("XML中的file没有属性\"output_name\"!");
                        continue;
                    }
                    // The file entry is listed before its contents are read, so a file whose types
                    // are all invalid still appears, with no categories.
                    BiXmlFileItem confFileItem = new BiXmlFileItem();
                    confFileList.Add(confFileItem);
                    confFileItem._strExt = firstAttr.Value;

                    // Optional descriptions, stored in _mapDesc keyed by their name attribute.
                    XmlNodeList defList = xmlNode_TableAttr.SelectNodes("says/attr");
                    foreach (XmlNode xmlN in defList)
                    {
                        XmlAttribute attrName2 = xmlN.Attributes["name"];
                        if (attrName2 == null)
                        {
                            string strMessage = "具有属性" + attrName2 + "的item没有描述属性\"name\"!";
                            MessageBox.Show(strMessage);
                            continue;
                        }

                        XmlAttribute attrDesc = xmlN.Attributes["desc"];
                        if (attrDesc == null)
                        {
                            string strMessage = "具有属性" + attrName2 + "的有属性\"name\"描述无属性\"desc\"!";
                            MessageBox.Show(strMessage);
                            continue;
                        }
                        confFileItem._mapDesc.Add(attrName2.Value, attrDesc.Value);


                    }


                    XmlNodeList catList = xmlNode_TableAttr.SelectNodes("attrs/type");
                    foreach (XmlNode xmlN in catList)
                    {
                        // A missing repeat attribute, or any value other than exactly "1", means a
                        // single section without a number.
                        XmlAttribute attrIsRepeat = xmlN.Attributes["repeat"];
                        bool bRepeat = false;
                        if (attrIsRepeat != null)
                        {
                            if (attrIsRepeat.Value == "1")
                            {
                                bRepeat = true;
                            }
                        }
                        XmlAttribute attrCategoryName = xmlN.Attributes["name"];
                        if (attrCategoryName == null)
                        {
                            MessageBox.Show("XML中" + confFileItem._strExt + "的type没有属性\"name\"!");
                            continue;
                        }
                        BiXmlCategoryItem categoryItem = confFileItem.AddCategoryItem(attrCategoryName.Value, bRepeat);
                        XmlNodeList itemList = xmlN.SelectNodes("attr");
                        foreach (XmlNode xmlItem in itemList)
                        {
                            XmlAttribute attrName = xmlItem.Attributes["name"];
                            if (attrName == null)
                            {
                                string strMessage = "XML中" + categoryItem._strCategoryname + "的item没有属性\"name\"!";
                                MessageBox.Show(strMessage);
                                continue;
                            }

                            XmlAttribute attrType = xmlItem.Attributes["type"];
                            if (attrType == null)
                            {
                                string strMessage = "XML中" + categoryItem._strCategoryname + "的item" + attrName.Value + "没有属性\"type\"!";
                                MessageBox.Show(strMessage);
                                continue;
                            }
                            // An item must also carry default; an item lacking name, type or
                            // default is skipped after its message.
                            XmlAttribute attrDef = xmlItem.Attributes["default"];
                            if (attrDef == null)
                            {
                                string strMessage = "XML中" + categoryItem._strCategoryname + "的item" + attrName.Value + "没有属性\"default\"!";
                                MessageBox.Show(strMessage);
                                continue;
                            }
                            BiXmlAttrItem attrItem = categoryItem.AddItem(attrName.Value, attrType.Value);
                            

                            // options is optional and is kept as raw text in _operations.
                            XmlAttribute attrOption = xmlItem.Attributes["options"];
                            if (attrOption != null)
                            {
                                attrItem._operations = attrOption.Value;
                            }


                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
                // The message and Environment.Exit(0) end the program, since nothing else can run
                // without the schema.
                string strMessage = "没有找到" + strFilePath + "! 点击确定后将不能使用本应用";
                MessageBox.Show(strMessage);
                Environment.Exit(0);
            }
            return confFileList;
        }

        #endregion
    }
}
