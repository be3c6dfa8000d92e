// Stand-in for UnityScript's Array: the members that src/ calls.
using System.Collections.Generic;

namespace UnityScript.Lang;

public class Array {
	List<object> items = new List<object>();

	public int length {
		get { return items.Count; }
	}

	public object this[int index] {
		get { return items[index]; }
	}

	public void push (object item) {
		items.Add(item);
	}

	public void Clear () {
		items.Clear();
	}
}
