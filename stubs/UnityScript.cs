// Stand-in for the UnityScript runtime (UnityScript.Lang) and the Boo runtime namespace that the
// scripts name: the members they call.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		List<object> items = new List<object>();
		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }
		public void Push(object value) { items.Add(value); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(float value) { return (int)value; }
	}
}

namespace Boo.Lang.Runtime { }
