// Stands in for the GREE SDK's dashboard (Gree.Dashboard): prints the parameters it is launched with through Debug.Log.
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Gree
{
	public class Dashboard
	{
		public static void Launch(Hashtable parameters)
		{
			Debug.Log("Gree dashboard: {" + string.Join(", ", parameters.Keys.Cast<object>().Select(k => k.ToString()).OrderBy(k => k, System.StringComparer.Ordinal).Select(k => k + "=" + parameters[k])) + "}");
		}
	}
}
