using System.Reflection;
using System.Runtime.CompilerServices;
using WComp.Beans;

//
// Les informations générales relatives à un assembly dépendent de 
// l'ensemble d'attributs suivant. Changez les valeurs de ces attributs pour modifier les informations
// associées à un assembly.
//
[assembly: AssemblyProduct("W-Comp Framework")]
[assembly: AssemblyCopyright("Copyright © 2002-2010")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		
//
// Les informations de version pour un assembly se composent des quatre valeurs suivantes :
//
//      Version principale
//      Version secondaire 
//      Numéro de build
//      Révision
//
[assembly: BeanAttribute(Category="Sensors")]
[assembly: AssemblyVersion(RevisionClass.FullVersion)]
