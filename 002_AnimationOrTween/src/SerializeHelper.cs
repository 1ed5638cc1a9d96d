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
 
        // ASCII decoding turns every byte above 127 into '?', including the UTF-8 byte-order mark
        // XmlSerializer writes first. Trim removes those, along with any '?' at either end of the
        // text.
        string retVal = Encoding.ASCII.GetString(memoryStream.ToArray());
        return retVal.Trim(new char[] { '?' });
    }
 
    public static object Deserialize(string xml, Type type)
    {
        // Characters outside ASCII are encoded as '?', so such text does not round-trip.
        MemoryStream memoryStream = new MemoryStream(Encoding.ASCII.GetBytes(xml));
        XmlReaderSettings settings = new XmlReaderSettings();
        // With no resolver, external DTDs and entities are not fetched.
        settings.XmlResolver = null;
        XmlSerializer serializer = new XmlSerializer(type);
        return serializer.Deserialize(XmlReader.Create(memoryStream, settings));
    }
}
