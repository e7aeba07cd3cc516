using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BiSkinTool
{
    /// <summary>
    /// The skin's Info.txt: "key=value" lines; other lines are kept as they are.
    /// </summary>
    public class InfoTxt
    {
        private string _path;
        private List<string> _lines;

        public InfoTxt(string path)
        {
            _path = path;
            _lines = new List<string>(File.ReadAllLines(path, EncodingType.GetType(path)));
        }

        public void UpdateConf(string key, string value)
        {
            for (int i = 0; i < _lines.Count; i++)
            {
                if (_lines[i].Split('=')[0].Trim() == key)
                {
                    _lines[i] = key + "=" + value;
                    return;
                }
            }
            _lines.Add(key + "=" + value);
        }

        public void Save()
        {
            File.WriteAllText(_path, string.Join("\r\n", _lines) + "\r\n", new UTF8Encoding(false));
        }
    }
}
