/*
 * Renders an XmlNode's children as indented text, and converts an XmlDocument to an XDocument by
 * reading it through an XmlNodeReader.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;

public static class XmlExtensions
{
	public static string to_string(this XmlNode node, int indentation)
	{
		using( StringWriter string_writer = new StringWriter() )
		{
			using( XmlTextWriter xml_text_writer = new XmlTextWriter( string_writer ) )
			{
				xml_text_writer.Formatting = Formatting.Indented;
				xml_text_writer.Indentation = indentation;
				// Writes only the children, so the node's own tag is left out.
				node.WriteContentTo( xml_text_writer );
			}
			// Read after the inner using block has disposed the text writer, so its output has
			// been flushed.
			return string_writer.ToString();
		}
	}


	public static XDocument to_xdocument(this XmlDocument doc)
	{
		return to_xdocument(doc, LoadOptions.None);
	}

	public static XDocument to_xdocument(this XmlDocument doc, LoadOptions options)
	{
		using(XmlNodeReader reader = new XmlNodeReader(doc))
		{
			return XDocument.Load(reader, options);
		}
	}
}
