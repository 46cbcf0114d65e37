using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;

namespace MultiBadges
{
	internal class XPathNav
	{
		private static String XMLFilePath;

		/// <summary>
		/// Path of the XML file describing the circuit.
		/// Default: "C:\Documents and Settings\root\Bureau\sci\circuit1.xml"
		/// </summary>
		public static String XMLFileURL
		{
			get{ return XMLFilePath; }
			set{ XMLFilePath=value; }
		}

		//Constructeurs
		//-------------
		static XPathNav()
		{
			// Default circuit file, used until XMLFile is set.
			XMLFilePath = "C:\\Documents and Settings\\root\\Bureau\\sci\\circuit1.xml";
		}
		
		public static void init()
		{
		}

		//**********************
		//**** RECHERCHE XML ***
		//**********************

		/// <summary>
		/// recherche item data de la ressource d'identifiant id
		/// il n y a que item: soit activié soit desc
		/// </summary>
		/// 
		public static ArrayList SearchXPathNavigator( String id )
		{
			XPathDocument document;
			XPathNavigator nav;
			ArrayList list = new ArrayList();
			
			try
			{
				// Load the xml file into the XPathDocument
				XmlReaderSettings settings = new XmlReaderSettings();
				// DTDs are parsed, but with XmlResolver null no external entities or files are
				// fetched.
				settings.DtdProcessing = DtdProcessing.Parse;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(XMLFilePath, settings))
				{
					document = new XPathDocument(reader);
				}
				
				// Create a navigator to query with XPath
				nav = document.CreateNavigator();

				// Find all of the Nodes (elements) by using an XPath query
				// that looks for identifiant inside balise inside liste_balises inside circuit
				XPathExpression expr2 = nav.Compile("/circuit/liste_balises/balise/identifiant");
				XPathNodeIterator iterator2 = nav.Select(expr2);

				//comme il peut y avoir plusieurs balises avec cet identifiant, ont trouve toutes les balises 
				//avec l'identifiant qui nous interesse
				while(iterator2.MoveNext())
				{
				
					// Several balise entries may share one identifiant, so every match is
					// collected.
					if (iterator2.Current.Value.Equals(id))
					{
						//remonter counter, titre, priorite, via_cgi, data
						iterator2.Current.MoveToNext(); 
						iterator2.Current.MoveToNext();
						iterator2.Current.MoveToNext();
						iterator2.Current.MoveToNext(); 
						iterator2.Current.MoveToNext();

						// Move to the first data element, move to the first data and get info
						iterator2.Current.MoveToFirstChild(); 
						do 
						{
							// The list alternates pairs: the type attribute (empty if absent) and
							// then the text value of each child.
							list.Add( iterator2.Current.GetAttribute("type",""));
							list.Add( iterator2.Current.Value );

						} while (iterator2.Current.MoveToNext());
					}
				}
			}
			catch(Exception e)
			{
				// Any load or query error is only logged, and the partial or empty list is still
				// returned.
				Console.WriteLine("Exception caught here" + e.ToString());
			}
			return list;
		}
	}
}
