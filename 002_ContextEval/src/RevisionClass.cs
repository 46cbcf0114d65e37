/*
 * Holds build-number constants as strings and declares the delegate that the evaluator beans use
 * to report one boolean result.
 */
using System;
using WComp.EventedBeans;
using WComp.Beans;
/// <summary>
/// FullVersion is Major.Minor.Build.Revision and MainVersion is Major.Minor, so change them
/// together.
/// </summary>
internal static class RevisionClass {public const string Major = "2"; public const string Minor = "4"; public const string Build = "0"; public const string Revision = "927"; public const string MainVersion = "2.4"; public const string FullVersion = "2.4.0.927";}

namespace Context.Eval{
	///<summary>Delegate for bool valued events.</summary>
	public delegate void BoolValueEventHandler(bool val);
}
