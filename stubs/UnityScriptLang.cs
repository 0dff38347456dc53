// Stand-in for UnityScript's runtime (UnityScript.Lang; the library cannot be had here): the JS-style Array and the helpers compiled UnityScript calls, written for this project.
using System.Collections;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		readonly ArrayList items = new ArrayList();

		public int length {
			get { return items.Count; }
		}

		public object this[int index] {
			get { return items[index]; }
			set { items[index] = value; }
		}

		public int Push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		public IEnumerator GetEnumerator()
		{
			return new UpdateableEnumerator(items);
		}
	}

	// Lets a foreach over an Array write its loop variable back (UnityRuntimeServices.Update).
	public class UpdateableEnumerator : IEnumerator
	{
		readonly IList list;
		int index = -1;

		public UpdateableEnumerator(IList list)
		{
			this.list = list;
		}

		public object Current {
			get { return list[index]; }
		}

		public bool MoveNext()
		{
			index++;
			return index < list.Count;
		}

		public void Reset()
		{
			index = -1;
		}

		public void Update(object value)
		{
			list[index] = value;
		}
	}

	public static class Extensions
	{
		public static int get_length(System.Array array)
		{
			return array.Length;
		}
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			if (obj is IList list) return new UpdateableEnumerator(list);
			return ((IEnumerable)obj).GetEnumerator();
		}

		public static void Update(IEnumerator enumerator, object value)
		{
			if (enumerator is UpdateableEnumerator e) e.Update(value);
		}
	}
}
