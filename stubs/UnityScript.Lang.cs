// Stand-in for UnityScript.Lang: its growable Array over a list.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityScript.Lang
{
	/// <summary>
	/// The indexer here is read-only; UnityScript's Array also lets an element be set.
	/// </summary>
	public class Array
	{
		readonly List<object> items;

		public Array() => items = new();

		public Array(IEnumerable values) => items = values.Cast<object>().ToList();

		public int length => items.Count;

		public object this[int index] => items[index];

		public void Add(object value) => items.Add(value);

		public void RemoveAt(int index) => items.RemoveAt(index);

		public void Sort() => items.Sort(Comparer<object>.Default);
	}
}
