using System;
using System.Collections;
using System.Management;
using System.Windows.Forms;

namespace WComp.Sensors
{
	/// <summary>
	/// Process-wide single connection to the local root\cimv2 namespace. All sensor classes share
	/// it through GetInstance.
	/// </summary>
	public sealed class WMI
	{
		private static WMI instance;
		/// <summary>
		/// The connection objects are static but assigned in the instance constructor, which runs
		/// once under padlock.
		/// </summary>
		private static ManagementScope scope;
		private static ConnectionOptions conn_opt;
		private string path;

		private static readonly object padlock = new object();

		private WMI(string wmi_path)
		{
			path = wmi_path;
			conn_opt = new ConnectionOptions();
			try
			{			
				// On failure the scope remains null and an error box is shown. Later queries are
				// then built with a null scope.
				scope = new ManagementScope(path, conn_opt);
			}
			catch (Exception e)
			{
				MessageBox.Show("Error WMI: unable to connect to " + path,
					e.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private WMI() : this("\\\\.\\root\\cimv2")
		{
		}
		
		/// <summary>
		/// The lock makes concurrent first calls create exactly one instance.
		/// </summary>
		public static WMI GetInstance()
		{
			lock (padlock)
			{
				if (instance == null)
				{
					instance = new WMI();
				}
				return instance;
			}
		}

		/// <summary>
		/// Backslashes are doubled first. Otherwise the backslash that is added before a quote
		/// would itself be doubled. For example, O'Brien becomes O\'Brien. Null becomes an empty
		/// string.
		/// </summary>
		public static string escapeString(string value)
		{
			if (value == null)
			{
				return "";
			}
			return value.Replace("\\", "\\\\").Replace("'", "\\'");
		}

		/// <summary>
		/// Joins the values of every instance into one string. No instances, or only empty values,
		/// give "0", so numeric callers convert to 0 instead of failing.
		/// </summary>
		public string execQuery(string tag, string titre)
		{
			string value;
			ArrayList myArray = execQueryArray(tag, titre);
			if (myArray.Count == 0)
			{
				value = "0";
			}
			else
			{
				value = "";
				foreach (string info in myArray)
				{
					value += info;
				}
			}
			if (value == "")
			{
				return "0";
			}
			else
			{
				return value;
			}
		}

		/// <summary>
		/// Adds the values of every instance, for figures that add up over instances (sizes,
		/// counts). Empty values are left out, so no value gives 0.
		/// </summary>
		public long execQuerySum(string tag, string titre)
		{
			long sum = 0;
			foreach (string info in execQueryArray(tag, titre))
			{
				if (info != "")
				{
					sum += Convert.ToInt64(info);
				}
			}
			return sum;
		}

		/// <summary>
		/// The mean of the values of every instance, for figures that each instance has for itself
		/// (a processor's voltage, clock or load). Empty values are left out; no value gives 0.
		/// </summary>
		public double execQueryMean(string tag, string titre)
		{
			double sum = 0;
			int count = 0;
			foreach (string info in execQueryArray(tag, titre))
			{
				if (info != "")
				{
					sum += Convert.ToDouble(info);
					count++;
				}
			}
			return count == 0 ? 0 : sum / count;
		}

		/// <summary>
		/// The tag is placed straight after FROM and may carry a WHERE clause. On a query error a
		/// message box is shown and the values collected so far are returned, never null.
		/// </summary>
		public ArrayList execQueryArray(string tag, string titre)
		{
			ArrayList values = new ArrayList();
			ObjectQuery query = new ObjectQuery("SELECT * FROM " + tag);
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);
			try
			{
				using (ManagementObjectCollection results = searcher.Get())
				{
					foreach (ManagementObject mo in results)
					{
						values.Add(Convert.ToString(mo[titre]));
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show("Error : ManagementObject",
					e.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return values;
			}
			finally
			{
				searcher.Dispose();
			}

			return values;
		}
	}
}
