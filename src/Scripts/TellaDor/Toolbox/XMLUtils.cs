using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TellaDor.Toolbox
{
    /// <summary>
    /// Writes messages as XML documents and reads them back (XmlSerializer), for the training-management server.
    /// </summary>
    public static class XMLUtils
    {
        /// <summary>The message as an XML document (UTF-8 declaration, no namespaces).</summary>
        public static string ConvertToString(object message)
        {
            return ConvertToString(message, new Type[0]);
        }

        /// <summary>The message as an XML document; extraTypes are the derived types its members may hold.</summary>
        public static string ConvertToString(object message, Type[] extraTypes)
        {
            XmlSerializer serializer = new XmlSerializer(message.GetType(), extraTypes);
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            using (Utf8StringWriter writer = new Utf8StringWriter())
            {
                serializer.Serialize(writer, message, namespaces);
                return writer.ToString();
            }
        }

        /// <summary>Reads a message from its XML document (InvalidOperationException when it is not one).</summary>
        public static T ParseMessage<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { XmlResolver = null, DtdProcessing = DtdProcessing.Prohibit }))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>Reads a message from an XML file.</summary>
        public static T ParseMessageFromFile<T>(string path)
        {
            return ParseMessage<T>(File.ReadAllText(path));
        }

        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}
