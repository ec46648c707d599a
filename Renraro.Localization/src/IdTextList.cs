/*
 * Keeps id and text pairs in the order they were added and enumerates them; having Add plus
 * IEnumerable allows collection-initializer syntax.
 */
using System.Collections.Generic;

namespace Renraro.Localization
{
	public class IdTextList : IEnumerable<KeyValuePair<LOC.ID, string>>
	{
		readonly List<KeyValuePair<LOC.ID, string>> list = new List<KeyValuePair<LOC.ID, string>>();

		/// <summary>
		/// Duplicate ids are kept as separate entries, with no checks.
		/// </summary>
		public void Add( LOC.ID id, string text )
		{
			list.Add( new KeyValuePair<LOC.ID, string>( id, text ) );
		}

		public IEnumerator<KeyValuePair<LOC.ID, string>> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
