/*
 * Converts an object to an XML string and back with XmlSerializer, using UTF-8 both ways;
 * Deserialize needs the type and returns an object the caller must cast.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
 
public class SerializeHelper
{
    public static string Serialize(object obj)
    {
        MemoryStream memoryStream = new MemoryStream();
 
        XmlSerializer serializer = new XmlSerializer(obj.GetType());
        serializer.Serialize(memoryStream, obj);
 
        // XmlSerializer writes UTF-8, with a byte-order mark first; Trim removes the mark.
        string retVal = Encoding.UTF8.GetString(memoryStream.ToArray());
        return retVal.Trim(new char[] { '\uFEFF' });
    }
 
    public static object Deserialize(string xml, Type type)
    {
        MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml));
        XmlReaderSettings settings = new XmlReaderSettings();
        // A null resolver stops the reader from loading external resources the XML refers to.
        settings.XmlResolver = null;
        XmlSerializer serializer = new XmlSerializer(type);
        return serializer.Deserialize(XmlReader.Create(memoryStream, settings));
    }
}
