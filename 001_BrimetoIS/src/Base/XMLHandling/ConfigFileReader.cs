/*
 * Reads one setting from an XML file. ReadValueFromNode loads the file and finds the first element
 * named node, then scans forward. It stops at an element whose key attribute equals keyName and
 * returns that element's value attribute. It also stops at any element carrying an attribute named
 * keyName and returns that attribute. If neither is found, the result is an empty string.
 */
using System.Xml;


namespace Brimeto.IS.Base.XMLHandling
{
	public class ConfigFileReader
	{
		public ConfigFileReader()
		{

		}

		public string ReadValueFromNode(string fileName, string node, string keyName)
		{
			string keyValue = string.Empty;

			XmlDocument domDoc = new XmlDocument();
			// With no resolver, Load does not fetch external DTDs or entities referenced by the
			// file.
			domDoc.XmlResolver = null;
			
			try
			{
				//Load the xml document.
				domDoc.Load(fileName);
			}
			catch (XmlException)
			{
				throw;
			}
			XmlNodeReader xmlReader = new XmlNodeReader(domDoc);
			
			while (xmlReader.Read())
			{
				try
				{
					// This holds the last key seen, so an element whose key repeats the one just
					// checked is skipped.
					string previousKeyValue = "Unknown";

					if( xmlReader.MoveToContent() == XmlNodeType.Element && xmlReader.Name == node)
					{
						while (xmlReader.Read())
						{
							if (xmlReader.MoveToAttribute("key"))
							{
								if (xmlReader.Value == previousKeyValue)
								{
									xmlReader.Read();
									continue;
								}

								previousKeyValue = xmlReader.Value;
		
								if (xmlReader.Value == keyName)
								{
									// If the matching element has no value attribute, the reader
									// stays on the key attribute and keyName itself is returned.
									xmlReader.MoveToAttribute("value");
									keyValue = xmlReader.Value;

									break;
								}
							}

							if (xmlReader.MoveToAttribute(keyName))
							{
								keyValue = xmlReader.Value;

								break;
							}
						}

						// The inner scan is not limited to that element's children. It runs until
						// a match or the end of the document, and no later element named node is
						// examined.
						break;
					}
				}
				catch (XmlException)
				{
					xmlReader.Close();
					throw;
				}
			}
			xmlReader.Close();

			return keyValue;
		}
	}
}
