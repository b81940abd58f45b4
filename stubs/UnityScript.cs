// Stand-in for UnityScript.Lang: the growable Array and the builtins the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		// setting an index past the end grows the array
		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				while (items.Count <= index)
					items.Add(null);
				items[index] = value;
			}
		}

		public int length { get { return items.Count; } }

		public void Push(object value) { items.Add(value); }

		public void push(object value) { items.Add(value); }

		public void Clear() { items.Clear(); }

		public void Splice(int start, int deleteCount) { items.RemoveRange(start, Math.Min(deleteCount, items.Count - start)); }

		public Array slice(int start)
		{
			Array copy = new Array();
			copy.items.AddRange(items.GetRange(start, items.Count - start));
			return copy;
		}

		public void Reverse() { items.Reverse(); }

		public override string ToString() { return string.Join(",", items); }

		public static implicit operator Array(string[] values)
		{
			Array array = new Array();
			array.items.AddRange(values);
			return array;
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }

		public static float parseFloat(int value) { return value; }
	}
}
