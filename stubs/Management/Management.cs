// Stand-in for System.Management, the client of Windows Management Instrumentation (WMI), which
// is not here (Mono's System.Management throws for every query). Only the members that
// WComp.Sensors.WMI calls. The instances come from the text file named by the environment
// variable WMI_REPOSITORY, one a line: ClassName|Property=Value|Property=Value...
// Get() evaluates "SELECT * FROM <Class>", optionally followed by " Where <Property>='<literal>'"
// (\\ for a backslash, \' for a quote in the literal), without regard to case, as WQL does. It
// never throws for these queries: anything else, or no repository, gives no instances.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
	public class ConnectionOptions
	{
	}

	public class ManagementScope
	{
		public ManagementScope(string path, ConnectionOptions options)
		{
		}
	}

	public class ObjectQuery
	{
		internal string text;

		public ObjectQuery(string query)
		{
			text = query;
		}
	}

	public class ManagementObject
	{
		internal Dictionary<string, string> properties =
			new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// The property's value, or null when the instance has no such property.
		/// </summary>
		public object this[string propertyName]
		{
			get
			{
				string value;
				return properties.TryGetValue(propertyName, out value) ? value : null;
			}
		}
	}

	/// <summary>
	/// The instances a query selects. Nothing to release here.
	/// </summary>
	public class ManagementObjectCollection : List<ManagementObject>, IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class ManagementObjectSearcher : IDisposable
	{
		private static readonly Regex wql = new Regex(
			@"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*=\s*'((?:[^'\\]|\\.)*)')?\s*$",
			RegexOptions.IgnoreCase);
		private ObjectQuery query;

		public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
		{
			this.query = query;
		}

		/// <summary>
		/// The instances of the repository that the query selects, in file order.
		/// </summary>
		public ManagementObjectCollection Get()
		{
			ManagementObjectCollection found = new ManagementObjectCollection();
			string file = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
			Match m = wql.Match(query.text);
			if (file == null || !File.Exists(file) || !m.Success)
				return found;
			string literal = Regex.Replace(m.Groups[3].Value, @"\\(.)", "$1");

			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('|');
				if (!parts[0].Trim().Equals(m.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
					continue;
				ManagementObject mo = new ManagementObject();
				for (int i = 1; i < parts.Length; i++)
				{
					int eq = parts[i].IndexOf('=');
					if (eq > 0)
						mo.properties[parts[i].Substring(0, eq).Trim()] = parts[i].Substring(eq + 1);
				}
				if (m.Groups[2].Success && !literal.Equals(mo[m.Groups[2].Value] as string, StringComparison.OrdinalIgnoreCase))
					continue;
				found.Add(mo);
			}
			return found;
		}

		/// <summary>
		/// Nothing to release here.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
