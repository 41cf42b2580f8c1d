/*
 * Turns any value into an XML string using XmlSerializer. The output is written into an in-memory
 * StringWriter, which is disposed once its text has been read.
 */
using System.IO;
using System.Xml.Serialization;

namespace WelbeVel.Serialize
{
    public class SerializeToString
    {
        public static string XmlSerializeToString<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
