using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.EnumerableUtils
{
	public static class IEnumerable
	{
		/// <summary>Splits the elements of a sequence into chunks of size at most <paramref name="size"/>.</summary>
		/// <typeparam name="TSource">The type of the elements of source.</typeparam>
		/// <param name="source">An <see cref="IEnumerable{T}"/> whose elements to chunk.</param>
		/// <param name="size">The maximum size of each chunk.</param>
		/// <returns>An <see cref="IEnumerable{T}"/> that contains the elements the input sequence split into chunks of size <paramref name="size"/>.</returns>
		/// <remarks>
		/// Each chunk is an array.
		/// The last chunk may contain fewer than max elements.
		/// If <paramref name="source"/> is empty, then the result will be empty and will not include any empty chunk.
		/// <paramref name="size"/> must be greater than 0.
		/// The chunks are lazily evaluated.
		/// </remarks>
		public static IEnumerable<TSource[]> Chunk<TSource>( this IEnumerable<TSource> source, int size )
		{
			Renraro.Lib.Exceptions.ArgumentValidation.ThrowIfNull( source, nameof( source ) );
			Renraro.Lib.Exceptions.ArgumentValidation.ThrowIfLessThan( size, 1, nameof( size ) );

			// An empty array returns a shared empty result without creating an iterator.
			return source is TSource[] array
				? array.Length == 0 ? Array.Empty<TSource[]>( ) : ArrayChunkIterator( array , size )
				: EnumerableChunkIterator( source, size );
		}

		private static IEnumerable<TSource[]> ArrayChunkIterator<TSource>( TSource[] source, int size )
		{
			int index = 0;
			while ( index < source.Length )
			{
				// Last chunk is shorter: 10 items in size 4 gives 4, 4, 2.
				TSource[] chunk = new ReadOnlySpan<TSource>( source, index, Math.Min( size, source.Length - index ) ).ToArray( );
				index += chunk.Length;
				yield return chunk;
			}
		}

		private static IEnumerable<TSource[]> EnumerableChunkIterator<TSource>( IEnumerable<TSource> source, int size )
		{
			using IEnumerator<TSource> e = source.GetEnumerator( );

			// Before allocating anything, make sure there's at least one element.
			if ( e.MoveNext( ) )
			{
				// Now that we know we have at least one item, allocate an initial storage array. This is not
				// the array we'll yield.  It starts out small in order to avoid significantly overallocating
				// when the source has many fewer elements than the chunk size.
				int arraySize = Math.Min( size, 4 );
				// i ends as the count stored, which the loop condition uses to decide whether the
				// chunk was full.
				int i;
				do
				{
					var array = new TSource[arraySize];

					// Store the first item.
					array[0] = e.Current;
					i = 1;

					// Only the first chunk can be smaller than size, since later arrays are
					// allocated at arraySize, which has grown to size by then.
					if ( size != array.Length )
					{
						// This is the first chunk. As we fill the array, grow it as needed.
						for ( ; i < size && e.MoveNext( ); i++ )
						{
							if ( i >= array.Length )
							{
								// Doubling caps at size; the uint math keeps 2 * Length from
								// overflowing to a negative value.
								arraySize = ( int ) Math.Min( ( uint ) size, 2 * ( uint ) array.Length );
								Array.Resize( ref array, arraySize );
							}

							array[i] = e.Current;
						}
					}
					else
					{
						// For all but the first chunk, the array will already be correctly sized.
						// We can just store into it until either it's full or MoveNext returns false.
						TSource[] local = array;
						while ( ( uint ) i < ( uint ) local.Length && e.MoveNext( ) )
						{
							local[i] = e.Current;
							i++;
						}
					}

					// Trims only a short final chunk, so no yielded array has unused slots.
					if ( i != array.Length )
					{
						Array.Resize( ref array, i );
					}

					yield return array;
				}
				while ( i >= size && e.MoveNext( ) );
			}
		}
	}
}
