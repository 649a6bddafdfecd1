// Stand-in for the billing plug-in's Prime31.Utils: logs an object (a list item by item) through Debug.Log.
using System.Collections;
using System.Collections.Generic;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is IEnumerable && !(obj is string))
			{
				List<string> items = new List<string>();
				foreach (object item in (IEnumerable)obj) items.Add(item == null ? "null" : item.ToString());
				UnityEngine.Debug.Log("[" + string.Join(", ", items) + "]");
			}
			else
				UnityEngine.Debug.Log(obj == null ? "null" : obj.ToString());
		}
	}
}
