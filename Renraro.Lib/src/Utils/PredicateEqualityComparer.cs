using System;
using System.Collections.Generic;

namespace Renraro.Utils
{
	/// <summary>
	/// Equality decided by a predicate. Every item hashes alike, so the predicate alone decides.
	/// </summary>
	public class PredicateEqualityComparer<T> : IEqualityComparer<T>
	{
		private readonly Func<T, T, bool> _predicate;

		public PredicateEqualityComparer(Func<T, T, bool> predicate)
		{
			_predicate = predicate;
		}

		public bool Equals(T x, T y) => _predicate(x, y);

		public int GetHashCode(T obj) => 0;
	}
}
