/*
 * Parses a service reply into rows and columns. The root's children are rows, each row's children
 * are columns named by their element names, and each column's first child holds its text. Error
 * replies become exceptions whose Warning or Error prefix decides retrying and swallowing
 * upstream.
 */
using System;
using System.Collections;
using System.Xml;

namespace IWebClient
{
	internal class IWebXMLdata
	{
		private XmlDocument xmlDoc;
		private XmlNode baseNode;
		private int rowCount;

		internal IWebXMLdata(string xmlString)
		{
			// Escapes every ampersand so a bare & parses; an already escaped &amp; becomes
			// &amp;amp; and reads back as the literal text &amp;.
			string xmlTemp = xmlString.Replace("&", "&amp;");
			try	// let any errors be handled by caller
			{
				xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(xmlTemp);
				// With one child, that child is the root; otherwise the second child is taken, as
				// when an XML declaration comes first.
				if (xmlDoc.ChildNodes.Count == 1)
				{
					// for some reason we're returning a document with no firstChild element...
					// seems like it might have to do with 0 return values (empty recordset, etc.)
					baseNode = xmlDoc.ChildNodes[0];
				}
				else
				{
					baseNode = xmlDoc.ChildNodes[1];
				}

				if (baseNode.Name.ToLower().Contains("error"))
				{
					// may throw another error if the document appears to be missing values
					// in this case, just stick in the default error message
					string msg;
					try
					{
						msg = baseNode.FirstChild.FirstChild.Value;
						if (msg.ToLower().Contains("no rows") || msg.ToLower().Contains("no data"))
						{
							msg = "Warning returned from web service: " + "Query returned no data";
							this.rowCount = 0;	// initialized to 0, but setting explicitly here
						}
						else
						{
							msg = "Error returned from web service: " + msg;
						}
					}
					catch (Exception ex)
					{
						msg = "Error returned from web service: " + ex.Message;
					}
					throw new eAuthException(msg) ;
				}
			}
			catch (XmlException ex)
			{
				// throw any Xml exceptions inside a new exception that's more intelligent
				throw new Exception("Error parsing XML from web service: " + ex.Message, ex);
			}
			catch (Exception ex)
			{
				// The eAuthException thrown above lands here and is rethrown unchanged, so its
				// Warning or Error prefix survives.
				if (ex.Message.Contains("returned from web service")) throw ex;
				throw new Exception("Error handling data from web service: " + ex.Message, ex);
			}

			// always initialize this at the end of the function
			rowCount = baseNode.ChildNodes.Count;
		}

		internal int Count
		{
			get { return rowCount; }
		}

		internal string FirstValue
		{
			get { return baseNode.FirstChild.FirstChild.FirstChild.Value; }
		}

		internal ArrayList ColumnNames()
		{
			ArrayList colNames = new ArrayList(baseNode.FirstChild.ChildNodes.Count);
			foreach (XmlNode xNode in baseNode.FirstChild.ChildNodes)
				colNames.Add(xNode.Name);

			return colNames;
		}

		internal ArrayList ColumnValues(int ColumnIndex)
		{
			ArrayList colValues = new ArrayList(baseNode.ChildNodes.Count);
			foreach (XmlNode xRow in baseNode.ChildNodes)
			{
				try
				{
					// A column element with no text, or an index past the row's columns, throws
					// and adds null, so the list always has one entry per row.
					colValues.Add(xRow.ChildNodes[ColumnIndex].FirstChild.Value);
				}
				catch (Exception)
				{
					colValues.Add(null);
				}
			}
			return colValues;
		}
	}
}
