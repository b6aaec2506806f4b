// Stand-in for the UnityScript.Lang runtime: the JavaScript-style Array, the length extension and the parse builtins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	[Serializable]
	public class Array : IEnumerable
	{
		private readonly List<object> items = new List<object>();

		public Array(IEnumerable collection)
		{
			foreach (object o in collection) items.Add(o);
		}

		public void Add(object value) { items.Add(value); }

		public System.Array ToBuiltin(Type type)
		{
			System.Array result = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
			return result;
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public static class Extensions
	{
		public static int get_length(this System.Array a) { return a.Length; }
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
	}
}
