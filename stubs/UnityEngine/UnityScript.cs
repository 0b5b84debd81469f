// Stand-in for Unity 4's UnityScript runtime (UnityScript.Lang, Boo.Lang.Runtime) that ships with the engine.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : CollectionBase
	{
		public Array() { }

		public Array(int capacity)
		{
			for (int i = 0; i < capacity; i++) InnerList.Add(null);
		}

		public Array(params object[] items)
		{
			if (items != null) InnerList.AddRange(items);
		}

		public int length
		{
			get { return InnerList.Count; }
			set
			{
				while (InnerList.Count > value) InnerList.RemoveAt(InnerList.Count - 1);
				while (InnerList.Count < value) InnerList.Add(null);
			}
		}

		public object this[int index]
		{
			get { return index >= 0 && index < InnerList.Count ? InnerList[index] : null; }
			set
			{
				if (index >= InnerList.Count) length = index + 1;
				InnerList[index] = value;
			}
		}

		public void Add(object value) { InnerList.Add(value); }
	}

	public static class UnityBuiltins
	{
		// Like JavaScript's parseInt: the leading integer of the text, 0 when there is none.
		public static int parseInt(string value)
		{
			if (value == null) return 0;
			string s = value.TrimStart();
			int i = 0;
			if (i < s.Length && (s[i] == '-' || s[i] == '+')) i++;
			while (i < s.Length && char.IsDigit(s[i])) i++;
			long n;
			return long.TryParse(s.Substring(0, i), out n) ? (int)n : 0;
		}

		public static int parseInt(float value) { return (int)value; }
		public static float parseFloat(int value) { return value; }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return value.ToString();
			// Any value that is not already a Hashtable becomes a new empty one, its contents
			// dropped, unlike the Boo runtime, which does not replace a value with an empty table.
			if (toType == typeof(Hashtable)) return new Hashtable();
			if (toType == typeof(UnityScript.Lang.Array))
			{
				var a = new UnityScript.Lang.Array();
				if (value is IEnumerable && !(value is string)) foreach (object o in (IEnumerable)value) a.Add(o);
				else a.Add(value);
				return a;
			}
			if (toType.IsArray && value is IEnumerable)
			{
				var items = new ArrayList();
				foreach (object o in (IEnumerable)value) items.Add(o);
				System.Array result = System.Array.CreateInstance(toType.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++) result.SetValue(Coerce(items[i], toType.GetElementType()), i);
				return result;
			}
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType().Name + " to " + toType.Name);
		}
	}
}
