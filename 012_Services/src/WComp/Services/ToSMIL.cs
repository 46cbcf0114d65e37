/*
 * Writes a SMIL slideshow from a flat array of (element type, URL) pairs. It produces one index
 * page that lists every pair as a numbered menu link, plus one page per pair that repeats the menu
 * and shows that element in the main region. Each page is built by the same fixed sequence of
 * write_entete, write_body_begin, write_menu, write_elmt only on per-pair pages, then
 * write_endfile, because each step leaves elements open for the next. Output names join path,
 * smil_file, the pair's even array index and ".smi", and the menu links use those same names.
 * FileChanged then gets the index page's full path, but any exception is swallowed and no event is
 * raised.
 */
using System;
using System.ComponentModel;
using System.Xml;
using WComp.Beans;
using WComp.EventedBeans;

namespace WComp.Services
{
  [Bean(Category="Services")]
  public class ToSMIL : EventedDrawable
  {
    # region variables

    private string smil_file="pres";
    /// <summary>
    /// Joined to file names with no separator added, so it needs a trailing slash.
    /// </summary>
    private string path="C:/temp/";
    private string logo = "http://www.school.example/images/logo_si.jpg";

    public event SmilValueEventHandler FileChanged;

    # region accesseurs

    public string file_path{set{path=value;} get{return path;}}

    /// <summary>
    /// Name only, without the path; with the default this is pres.smi.
    /// </summary>
    public string file_name{get{return smil_file + ".smi";}}

    # endregion accesseurs

    # region methodes publiques

    public void createtest(){
      
      // Even entries are element names and odd entries their URLs; these two image pairs yield
      // pres.smi, pres0.smi and pres2.smi under path.
      string[] t={"img","http://www.university.example/images/sample.jpg", "img","http://www.google.fr/intl/fr_fr/images/logo.gif"};
      
      this.createSMIL(t);
      
    }
    
    public void createSMIL(string[]list_doc)
    {
      try
      { 
        // A null encoding makes the writer use UTF-8; an existing file of that name is
        // overwritten.
        XmlTextWriter file=new XmlTextWriter(path + smil_file + ".smi",null);
      
        // Integer division gives one menu region per complete pair.
        write_entete(file,list_doc.Length/2);

        write_body_begin(file);

        write_menu(file,list_doc);

        write_endfile(file);


        //création maintenant des smil par éléments
        for(int i=0;i<list_doc.Length-1;i+=2){  
          // i steps over even indices only, and stopping before Length-1 means an odd trailing
          // entry gets a menu link but no page of its own.
          new_smil(i,list_doc);
        }
        // Reached only if the index page and every per-pair page were written.
        FireFileEvent(path + smil_file +".smi");
      }
      catch(Exception)
      {}
    }

    /// <summary>
    /// A failed write closes the page, and its exception reaches createSMIL, which then raises no
    /// FileChanged.
    /// </summary>
    private void new_smil(int  i, string[] list_doc){
      using(XmlTextWriter file=new XmlTextWriter(path + smil_file + i+".smi",null))
      { 
        write_entete(file,list_doc.Length/2);

        write_body_begin(file);

        write_menu(file,list_doc);

        write_elmt(file,list_doc[i],list_doc[i+1]);

        write_endfile(file);
      }
    }

    /// <summary>
    /// Writes the smil root and a complete head with the layout regions, leaving smil open for the
    /// body.
    /// </summary>
    private void write_entete(XmlTextWriter file,int nb_menu){

      file.WriteStartElement("smil");

      file.WriteWhitespace("\n\t");
      file.WriteStartElement("head");
        
      file.WriteWhitespace("\n\t\t");
      file.WriteStartElement("meta");// élément méta
      file.WriteAttributeString("name", "", "title");// name="title"
      file.WriteAttributeString("content", "", "presentation borne");// content="presentation borne"
      file.WriteEndElement();

      file.WriteWhitespace("\n\t\t");
      file.WriteStartElement("layout");
      file.WriteWhitespace("\n\t\t\t");
      file.WriteStartElement("root-layout");
      file.WriteAttributeString("height", "", "600");
      file.WriteAttributeString("width", "", "800");
      file.WriteAttributeString("background-color", "", "#ffffcc");
      file.WriteAttributeString("title", "", "elements SMIL");
      file.WriteEndElement();

      file.WriteWhitespace("\n\t\t\t");
      file.WriteStartElement("region");
      file.WriteAttributeString("id", "", "logo_region");
      file.WriteAttributeString("background-color", "", "#ffffff");
      file.WriteAttributeString("width", "", "800");
      file.WriteEndElement();


      for(int i=0;i<nb_menu;i++){
        file.WriteWhitespace("\n\t\t\t");
        file.WriteStartElement("region");  
        file.WriteAttributeString("id", "", "menu_region" + i);
        // Menu regions stack 30 pixels apart from 150, so region 0 sits at 150, region 1 at 180
        // and region 2 at 210.
        file.WriteAttributeString("top", "", "" + (150 + i*30));
        file.WriteAttributeString("left", "", "" + 10);
        file.WriteAttributeString("width", "", "150");
        file.WriteAttributeString("height", "", "30");
        file.WriteEndElement();
      }
      
      file.WriteWhitespace("\n\t\t\t");
      file.WriteStartElement("region");  
      file.WriteAttributeString("id", "", "main_region");
      file.WriteAttributeString("background-color", "", "#ffffcc");
      file.WriteAttributeString("left", "", "200");
      file.WriteAttributeString("top", "", "150");
      file.WriteEndElement();
      
      file.WriteWhitespace("\n\t\t");
      file.WriteEndElement();
    
      file.WriteWhitespace("\n\t");      
      file.WriteEndElement();
      file.WriteWhitespace("\n\t");
    }

    /// <summary>
    /// Opens body and par and leaves both open, so the menu and element written next play in
    /// parallel with the logo.
    /// </summary>
    private void write_body_begin(XmlTextWriter file){
      
      file.WriteStartElement("body");
        
      file.WriteWhitespace("\n\t\t");
      file.WriteStartElement("par");
        
      file.WriteWhitespace("\n\t\t\t");
      file.WriteStartElement("img");
      file.WriteAttributeString("src", "", logo);
      file.WriteAttributeString("region","", "logo_region");
      file.WriteAttributeString("fill","","freeze");
      file.WriteEndElement();// img fin du logo 
    }


    private void write_menu(XmlTextWriter file, string[] list_doc){
      for(int i=0;i<list_doc.Length;i+=2){
        
        file.WriteWhitespace("\n\t\t\t");
        
        file.WriteStartElement("a");
        file.WriteAttributeString("href","","file:///" + path + smil_file + i + ".smi");// l'index du texte en question

        file.WriteStartElement("text");
                
        // The label is a data URL with the 1-based pair number and an encoded space, so i=2 with
        // an img pair gives data:,2%20img.
        file.WriteAttributeString("src", "",  "data:," + (i/2+1) + "%20" + list_doc[i]);
                
        file.WriteAttributeString("region", "", "menu_region"+ i/2);
        file.WriteAttributeString("fill", "", "freeze");// sinon on a des menus différents pour chaque img...
        file.WriteEndElement();//fin text
        
        file.WriteEndElement();//fin a
      }
    }

    private void write_elmt(XmlTextWriter file, string type, string url){

      file.WriteWhitespace("\n\t\t\t");

      // The pair's first entry becomes the element name, so it must be a valid XML name such as
      // img.
      file.WriteStartElement(type);
      file.WriteAttributeString("src", "", url);
     
      file.WriteAttributeString("region","","main_region");

      file.WriteAttributeString("fill","","freeze");
      file.WriteEndElement();// l'élément en question
    }

    /// <summary>
    /// Closes par, body and smil in that order and then the writer, so no further write may follow.
    /// </summary>
    private void write_endfile(XmlTextWriter file){
   
      file.WriteWhitespace("\n\t\t");
      file.WriteEndElement();// par

      file.WriteWhitespace("\n\t");
      file.WriteEndElement();// body

      file.WriteWhitespace("\n");
      file.WriteEndElement();// fin du fichier

      file.WriteWhitespace("\n");
      file.Close();
    }

    # endregion methodes publiques

    # endregion variables


    # region methodes private

    private void FireFileEvent (string f)
    {
      // With no subscribers the notification is skipped.
      if (FileChanged != null )
	 // Notify everybody (unicast or multicast)
	 FileChanged(f);
    }

    # endregion methodes private

    # region delegates
    
    /// <summary>
    /// Receives the full path of the index page.
    /// </summary>
    public delegate void SmilValueEventHandler(string smil_file);

    # endregion delegates

  }
}
