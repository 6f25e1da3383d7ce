using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    public static class ParamUtils
    {
        /// <summary>
        /// Reads a file of &lt;Param key="..." value="..."/&gt; elements (a Param may list its domain as &lt;value&gt; children)
        /// under the root element rootTag, and returns them by key. A key given twice keeps its last value.
        /// </summary>
        public static Dictionary<string, Param> LoadParamFile(string path, string rootTag)
        {
            Param[] parameters;
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Param[]), new XmlRootAttribute { ElementName = rootTag });
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                parameters = (Param[])xmlSerializer.Deserialize(XmlReader.Create(fileStream, settings));
            }

            Dictionary<string, Param> to = new Dictionary<string, Param>();
            if (parameters != null)
            {
                foreach (Param param in parameters)
                {
                    if (!string.IsNullOrEmpty(param.key))
                    {
                        to[param.key] = param;
                    }
                }
            }
            return to;
        }
    }
}
