using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security.Permissions;

//A Serializable Dictionary.
//This is a nice way to serialize a CollectionBase data type.
//This allows the data to be saved to disk and recalled for the next game session
[XmlRoot("dictionary")]
public class WeaponDictionary<TKey, TValue> 
	: Dictionary<TKey, TValue>, IXmlSerializable
{       
	#region Constructor
	public WeaponDictionary() {}
	#endregion
	
	#region IXmlSerializable Members
		public System.Xml.Schema.XmlSchema GetSchema()
	{
		return null;
	}
		
	/// <summary>
	/// Reads one child element per entry: the element name is the key and its text is the value,
	/// until the closing tag of the dictionary.
	/// </summary>
	public void ReadXml(System.Xml.XmlReader reader)
	{
		// An empty element has no end tag, so it must be checked before Read moves past it.
		bool wasEmpty = reader.IsEmptyElement;
		reader.Read();

		if (wasEmpty)
			return;

		while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
		{
			reader.ReadStartElement();
			//I needed to do this convert because the Xml Value from Serialize 
			//would return as <AttributeType>#</AttributeType> even
			//thought the KeyValue I set was [#]
			string xmlKeyValue = reader.ReadString();
			// The key is taken from the element name, which is why keys must serialize to text
			// that is a valid XML name.
			string keyTypeString = reader.LocalName;
			keyTypeString = AddXML(keyTypeString, "AttributeType");
			TKey key = (TKey)SerializeHelper.Deserialize(keyTypeString, typeof(TKey));

			//I needed to do this convert because the Xml Value from Serialize 
			//would return as <float>#</float> even
			//thought the Value I set was [#]
			string xmlValue = xmlKeyValue;
			xmlValue = AddXML(xmlValue, "float");
			TValue value = (TValue)SerializeHelper.Deserialize(xmlValue, typeof(TValue));

			// Add throws on a duplicate key, so a document with the same element name twice fails
			// to load.
			Add(key, value);
			reader.ReadEndElement();
			// Skips whitespace between entries so the loop test sees the next element or the end
			// tag.
			reader.MoveToContent();
		}
		
		reader.ReadEndElement();
	}

	/// <summary>
	/// Writes each entry as an element named after the key, holding the value as text; ReadXml
	/// expects exactly this shape.
	/// </summary>
	public void WriteXml(System.Xml.XmlWriter writer)
	{
		foreach (TKey key in this.Keys)
		{
			string keyValue = SerializeHelper.Serialize(key);
									
			//I needed to do this conversion because the Xml Value from Serialize 
			//would return as <AttributeType>#</AttributeType> even
			//thought the KeyValue I set was [#]
			keyValue = StripXML(keyValue, "<AttributeType>");
			writer.WriteStartElement(keyValue);
			
			TValue value = this[key];
			string xmlValue = SerializeHelper.Serialize(value);
			
			//I needed to do this conversion because the Xml Value from Serialize 
			//would return as <float>#</float> even
			//thought the Value I set was [#]
			xmlValue = StripXML(xmlValue, "<float>");
			writer.WriteString(xmlValue);
			writer.WriteEndElement();			
		}
	}
	#endregion

	/// <summary>
	/// Returns the text between the end of the tag s2 and the next "&lt;"; for
	/// "&lt;float&gt;1.5&lt;/float&gt;" and "&lt;float&gt;" it gives "1.5".
	/// </summary>
	protected string StripXML(string s1, string s2)
	{
		string returnValue = string.Empty;
		int index = s1.IndexOf(s2);
		index = index + s2.Length;
		int subIndex = s1.IndexOf("<", index);
		int len = subIndex - index;
		returnValue = s1.Substring(index, len);
		return returnValue;
	}

	/// <summary>
	/// Wraps s1 back into a minimal XML document with root s2 so the serializer can read it again.
	/// </summary>
	protected string AddXML(string s1, string s2)
	{
		string returnValue = 
			"<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
				"\t<" + s2 + ">" + s1 + "</" + s2 + ">";
		return returnValue;
	}
}
