/*
 * Adds dictionary helpers: TryAdd inserts only when the key is absent, and AddOrReplace builds on
 * it to overwrite existing entries.
 */
using System.Collections.Generic;

using Renraro.Lib.Exceptions;

namespace Renraro.Utils
{
	public static class CollectionExtensions
	{
		public static bool TryAdd<TKey, TValue>( this IDictionary<TKey, TValue> dictionary, TKey key, TValue value )
		{
			ArgumentValidation.ThrowIfNull( dictionary, nameof( dictionary ) );
			ArgumentValidation.ThrowIfNull( key, nameof( key ) );

			if ( !dictionary.ContainsKey( key ) )
			{
				dictionary.Add( key, value );
				return true;
			}
			return false;
		}

		public static TValue AddOrReplace<TKey, TValue>( this IDictionary<TKey, TValue> dictionary, TKey key, TValue value )
		{
			// Resolves to the TryAdd extension above because the receiver is typed as IDictionary.
			if ( !dictionary.TryAdd( key, value ) )
			{
				TValue originalValue = dictionary[key];
				dictionary[key] = value;

				// Returns the replaced value; when the key was new, the method returns the value
				// just added.
				return originalValue;
			}
			return value;
		}
	}
}
