using System.Reflection;

// Information about this assembly is defined by the following
// attributes. 
// 
// change them to the information which is associated with the assembly
// you compile.

[assembly: AssemblyProduct("WComp")]
internal static class RevisionClass
{
	//* Major and Minor version numbers for this assembly.
	 public const string Major = "2";
	 public const string Minor = "4";

	 #region Warning - do not modify
	 //* The Build number for this assembly.
	 public const string Build = "0";
	 //* The Revision number for this assembly.
	 public const string Revision = "927";
	 // The MainVersion is used to maintain consistency across all of our the assemblies.
	 public const string MainVersion = Major + "." + Minor;
	 // The FullVersion is only used by the AssemblyInfo.cs file in this directory and by
	 // any installers.
	 public const string FullVersion = MainVersion + "." + Build + "." + Revision;
	 #endregion
}
