/*
 * A List whose Clone builds a new list of element clones, each cast back to T; a null element
 * throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Utils
{
	public class CloneableList<T> : List<T>, ICloneable<CloneableList<T>> where T : ICloneable
	{
		public CloneableList<T> Clone()
		{
			var list = new CloneableList<T>( );
			list.AddRange( this.Select( item => ( T ) item.Clone( ) ) );

			return list;
		}

		object ICloneable.Clone() => Clone();
	}
}
