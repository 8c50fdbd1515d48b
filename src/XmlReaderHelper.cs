/*
 * Parses XML strings into lists of simple record classes using forward-only XmlReader passes over
 * the trimmed input. ReadElements flattens every element into a name and text pair. The three
 * entry readers seek a container element, start a new record at each entry tag and fill the
 * current record from known child tags. ReadSubstringFrom returns the raw inner XML of the first
 * element with a given name. The entry readers return null rather than an empty list when no entry
 * tag is found, and malformed input surfaces as an XmlException.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

//Data
public class CustomXmlElement
{
	public string Name;
	public string Value;
	public string InnerXml;
}

public class LanguageEntryElement
{
	public string Language;
	public string Key;
	public string Value;
}

public class PromotionElement
{
	public string Name;
	public string Image;
	public string Tag;
	public string Url;
	public string Release;
}

public class BigPromotionElement
{
	public string Name;
	public string Image;
	public string Tag;
	public string Headline;
	public string Url;
}

public class XmlReaderHelper
{
	public XmlReaderHelper()
	{
	}
	
	public static List<CustomXmlElement> ReadElements( string xmlString )
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreWhitespace = true;
		settings.IgnoreComments = true;
		
		List<CustomXmlElement> elements = new List<CustomXmlElement>();
		int currentIndex = 0;
		
		// Trim removes leading whitespace, which would otherwise make an XML declaration at the
		// start invalid. The settings drop whitespace and comments, so only element and text nodes
		// matter below.
		using ( XmlReader reader = XmlReader.Create( new StringReader( xmlString.Trim() ), settings ) )
		{
			CustomXmlElement currentElement = new CustomXmlElement();
			
			while ( reader.Read() )
			{
				if ( reader.NodeType == XmlNodeType.Element ) 
				{
					if ( reader.IsStartElement() )
					{
						// Attributes are not read, and an element with no text keeps the empty
						// value.
						CustomXmlElement element = CreateXmlElement( reader.Name, string.Empty );
						elements.Add( element );
						currentElement = element;
					}
				}
				else if ( reader.NodeType == XmlNodeType.Text ) 
				{
					if ( currentElement != null )
					{
						// Text goes to the most recently opened element, whatever its nesting. For
						// <a><b>x</b>y</a>, b gets "x" and then "y", while a keeps an empty value.
						currentElement.Value = reader.Value;
					}
				}
				else if ( reader.NodeType == XmlNodeType.Whitespace )
				{
				}
			}
		}
		
		return elements;
	}
	
	public static List<LanguageEntryElement> ReadLanguageEntries( string xmlString )
	{
		List<LanguageEntryElement> elements = null;
		
		using ( XmlReader reader = XmlReader.Create( new StringReader( xmlString.Trim() ) ) )
		{	
			// If there is no dictionary element, the reader is left at the end of the input, the
			// loop never runs and null is returned.
			reader.ReadToFollowing( "dictionary" );
			int currentIndex = -1;
			
			while ( reader.Read() )
			{
				// Tags are matched anywhere after the container starts, including past its end
				// tag.
				if ( reader.NodeType == XmlNodeType.Element && reader.IsStartElement() )
				{
					if ( reader.Name == "languageEntry" )
					{
						LanguageEntryElement element = new LanguageEntryElement();
						
						if ( elements == null )
						{
							elements = new List<LanguageEntryElement>();
						}
						
						elements.Add( element );
						currentIndex++;
					}
					
					// Field tags must follow a languageEntry tag; before the first one, elements
					// is still null.
					if ( reader.Name == "language" )
					{
						// ReadElementContentAsString leaves the reader on the node after the end
						// tag, and the later ifs in this same pass test that node's name.
						string lang = reader.ReadElementContentAsString();
						elements[currentIndex].Language = lang;
					}
					
					if ( reader.Name == "key" )
					{
						string key = reader.ReadElementContentAsString();
						elements[currentIndex].Key = key;
					}
					
					if ( reader.Name == "value" )
					{
						string val = reader.ReadElementContentAsString();
						elements[currentIndex].Value = val;
					}
				}
			}
		}
		
		return elements;
	}
	
	public static List<PromotionElement> ReadPromotionEntries( string xmlString )
	{
		List<PromotionElement> elements = null;
		
		using ( XmlReader reader = XmlReader.Create( new StringReader( xmlString.Trim() ) ) )
		{	
			// Uses the same scheme as ReadLanguageEntries, with one record per promotion tag found
			// after the promotions element.
			reader.ReadToFollowing( "promotions" );
			int currentIndex = -1;
			
			while ( reader.Read() )
			{
				if ( reader.NodeType == XmlNodeType.Element && reader.IsStartElement() )
				{
					if ( reader.Name == "promotion" )
					{
						PromotionElement element = new PromotionElement();
						
						if ( elements == null )
						{
							elements = new List<PromotionElement>();
						}
						
						elements.Add( element );
						currentIndex++;
					}
					
					if ( reader.Name == "name" )
					{
						string name = reader.ReadElementContentAsString();
						elements[currentIndex].Name = name;
					}
					
					if ( reader.Name == "image" )
					{
						string image = reader.ReadElementContentAsString();
						elements[currentIndex].Image = image;
						Debug.Log( "URL IMAGE: " + reader.Name + " = " + image );
					}
					
					if ( reader.Name == "tag" )
					{
						string tag = reader.ReadElementContentAsString();
						elements[currentIndex].Tag = tag;
					}
					
					if ( reader.Name == "url" )
					{
						string url = reader.ReadElementContentAsString();
						elements[currentIndex].Url = url;
					}
					
					if ( reader.Name == "release" )
					{
						string release = reader.ReadElementContentAsString();
						elements[currentIndex].Release = release;
					}
				}
			}
		}
		
		return elements;
	}
	
	public static List<BigPromotionElement> ReadBigPromotionEntries( string xmlString )
	{
		List<BigPromotionElement> elements = null;
		
		using ( XmlReader reader = XmlReader.Create( new StringReader( xmlString.Trim() ) ) )
		{	
			reader.ReadToFollowing( "crosspromotion" );
			int currentIndex = -1;
			
			while ( reader.Read() )
			{
				// Only bigpromotion tags start records. Their fields are read through a subtree
				// reader, so tags outside that element cannot fill the record.
				if ( reader.NodeType == XmlNodeType.Element && reader.IsStartElement() && reader.Name == "bigpromotion" )
				{
					BigPromotionElement element = new BigPromotionElement();
					
					if ( elements == null )
					{
						elements = new List<BigPromotionElement>();
					}
					
					elements.Add( element );
					currentIndex++;
					
					// Disposing the subtree reader leaves the outer reader on the bigpromotion end
					// tag, and the outer Read continues after it.
					using ( XmlReader bigPromoReader = reader.ReadSubtree() )
					{
						while ( bigPromoReader.Read() )
						{
							// ReadString leaves the subtree reader on the field's end tag, so its next
							// Read reaches the following field even when no whitespace comes between.
							if ( bigPromoReader.NodeType == XmlNodeType.Element && bigPromoReader.IsStartElement() )
							{
								// A field that appears more than once keeps its last value, and
								// any other child tags are ignored.
								if ( bigPromoReader.Name == "name" )
								{
									string name = bigPromoReader.ReadString();
									elements[currentIndex].Name = name;
								}
								else if ( bigPromoReader.Name == "image" )
								{
									string image = bigPromoReader.ReadString();
									elements[currentIndex].Image = image;
								}
								else if ( bigPromoReader.Name == "tag" )
								{
									string tag = bigPromoReader.ReadString();
									elements[currentIndex].Tag = tag;
								}
								else if ( bigPromoReader.Name == "headline" )
								{
									string headline = bigPromoReader.ReadString();
									elements[currentIndex].Headline = headline;
								}
								else if ( bigPromoReader.Name == "url" )
								{
									string url = bigPromoReader.ReadString();
									elements[currentIndex].Url = url;
								}
							}
						}
					}
				}
			}
		}
		
		return elements;
	}
	
	public static string ReadSubstringFrom( string xmlString, string parentElement )
	{
		string result = string.Empty;
		
		using ( XmlReader reader = XmlReader.Create( new StringReader( xmlString.Trim() ) ) )
		{	
			// Only the first matching element is read, and its inner markup comes back unparsed.
			reader.ReadToFollowing( parentElement );
			result = reader.ReadInnerXml();
		}
		
		return result;
	}
	
	private static CustomXmlElement CreateXmlElement( string name, string value )
	{
		return new CustomXmlElement() { Name = name, Value = value };
	}
}
