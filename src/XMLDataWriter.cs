/*
 * Saves a grid of SodukoElement cells to an XML file and reads one back into an existing grid.
 * FlushData writes a comment, a root items element, one OKUDOS element, and under it one ligneN
 * element per row carrying itemC, enabledC and noteC attributes for each column. LoadData walks
 * that same shape. The writer lives in a field so that the private helpers called from FlushData
 * can use it.
 */
using System;
using System.Windows.Forms;

namespace AldaLia
{

	/// <summary>
	/// Summary description for XMLDataWriter.
	/// </summary>
	/// 
	public class StockageClass
	{
		public string Name;
		public string DateA;
		public string DateB;
		public string Note;
	}

	public class XMLDataWriter
	{
		private string m_Filename;
		private System.Xml.XmlTextWriter m_writer;

		private void WriteDataAttributte(string _attribute_name, string _attribute_value)
		{
			//create an attribute
			m_writer.WriteAttributeString(_attribute_name,_attribute_value);
		}

		private void WriteDataValue(string _data_name)
		{
		}	
	
		private void WriteDataElement(SodukoElement[,] _data)
		{
			//open the <OKUDOS> tag
			m_writer.WriteStartElement("OKUDOS");

			// Rows and columns both stop at the bound of dimension 0, so the array is read as
			// square: a 9 by 9 grid gives ligne0 to ligne8, each with item0 to item8.
			for (int l=0;l<= _data.GetUpperBound(0); l++)
			{
				m_writer.WriteStartElement("ligne" + l.ToString());

				for (int c=0; c<= _data.GetUpperBound(0); c++)
				{
					WriteDataAttributte("item" + c.ToString(), _data[l,c].Value.ToString());
					WriteDataAttributte("enabled" + c.ToString(),_data[l,c].Enabled.ToString());
					WriteDataAttributte("note" + c.ToString(), _data[l,c].Annotations);
				}

				//close the line tag
				m_writer.WriteEndElement();
			}
			//close the <OKUDOS> tag
			m_writer.WriteEndElement();
		}
		
		public void FlushData(string _filename,SodukoElement[,] _data)
		{
			//writing logic goes here
			try
			{
				m_Filename = _filename; 
				// A null encoding makes XmlTextWriter write UTF-8.
				m_writer = new System.Xml.XmlTextWriter(m_Filename,null);
			
				try
				{
					//  using indentation (optional)
					m_writer.Formatting=System.Xml.Formatting.Indented;

					//document first element
					m_writer.WriteComment("ODUKOS"); 

					//output the root element's name
					m_writer.WriteStartElement("items");

					WriteDataElement(_data);

					//close the root element name 
					m_writer.WriteEndElement();
				}
				finally
				{
					// The file is flushed and closed even when writing throws. The outer catch
					// then shows the error, as it does when the file cannot be opened, instead of
					// passing it on.
					m_writer.Flush();
					m_writer.Close();
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		public void LoadData(string _filename, SodukoElement[,] _data)
		{
			System.Xml.XmlDocument doc=new System.Xml.XmlDocument();
			// A null resolver keeps external resources such as DTDs from being fetched during the
			// load.
			doc.XmlResolver = null;
			// Load and parse errors are not caught here and reach the caller.
			doc.Load(_filename);

			System.Xml.XmlNodeList xlist;
			System.Xml.XmlNode root=doc.DocumentElement;
			xlist=root.ChildNodes;

			string iname;
			string ivalue;
			int il = 0, ic = 0;

			foreach(System.Xml.XmlNode x in xlist)
			{
				if (x.LocalName == "OKUDOS")
				{

					System.Xml.XmlNodeList l = x.ChildNodes;
					foreach(System.Xml.XmlNode nl in l)
					{
						// Attribute names of a filename element are only shown in message boxes;
						// nothing is loaded from it.
						if (nl.LocalName=="filename")
						{
							foreach(System.Xml.XmlNode na in nl.Attributes)
							{
								ivalue = na.Name;
								MessageBox.Show(ivalue);
							}
						}
						else
						{
							if (nl.LocalName.StartsWith("ligne")==true)
							{
								iname = nl.LocalName;
								iname = iname.Replace("ligne","");
								il = int.Parse(iname);

								foreach(System.Xml.XmlNode na in nl.Attributes)
								{
									if (na.Name.StartsWith("item") == true)
									{
										iname = na.Name;
										iname = iname.Replace("item","");
										ic = int.Parse(iname);
									
										// An item of 0 leaves the cell as it was, so a cell that
										// was not cleared beforehand keeps its old digit.
										if (int.Parse(na.Value)!=0)
										{
											_data[il,ic].Text = na.Value;
											_data[il,ic].Value = int.Parse(na.Value);
								
										}
									}
									else
										if (na.Name.StartsWith("enabled")==true)
									{
										// enabled and note attributes reuse the column index of
										// the last item attribute, so they rely on itemC preceding
										// enabledC and noteC, as WriteDataElement writes them.
										_data[il,ic].Enabled = bool.Parse(na.Value);		
									}
									else
										if (na.Name.StartsWith("note")==true)
									{
										_data[il,ic].Annotations = na.Value;		
									}

								}
							}
						}
					}
				}
				// Only the root's first child is examined. In FlushData output the comment sits
				// before the root, so OKUDOS is that first child; a file whose first child is
				// anything else loads nothing.
				break;
			}
		}
	}
}
