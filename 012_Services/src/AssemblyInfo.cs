using System.Reflection;
using System.Runtime.CompilerServices;

// version numbers are automatically set by the build process
[assembly: AssemblyVersion(RevisionClass.FullVersion)]
