using System.Reflection;

[assembly: AssemblyCompany("Example Company")]
[assembly: AssemblyProduct("WComp Components")]
[assembly: AssemblyCopyright("Copyright © 2010-2013 Example Company")]
