using System.Collections.Specialized;

namespace Renraro.Collections
{
	/// <summary>
	/// Values by name and by position; an unknown name reads as null.
	/// </summary>
	public class NameObjectCollection : NameObjectCollectionBase
	{
		public object this[string name]
		{
			get => BaseGet(name);
			set => BaseSet(name, value);
		}

		public object this[int index]
		{
			get => BaseGet(index);
			set => BaseSet(index, value);
		}

		public void Add(string name, object value) => BaseAdd(name, value);

		public void RemoveAt(int index) => BaseRemoveAt(index);

		public void Clear() => BaseClear();
	}
}
