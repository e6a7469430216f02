/*
 * Wraps a Comparison<T> delegate as a Comparer<T>, so a lambda can be passed wherever a comparer
 * object is expected.
 */
using System;
using System.Collections.Generic;

namespace MapMngr.CopyDB {
	public class Comparer2<T> : Comparer<T> {
		private readonly Comparison<T> _compareFunction;
		public Comparer2(Comparison<T> comparison) {
			// Null is rejected here, so Compare never calls a null delegate.
			if (comparison == null) {
				throw new ArgumentNullException("comparison");
			}
			_compareFunction = comparison;
		}
		public override int Compare(T arg1, T arg2) {
			return _compareFunction(arg1, arg2);
		}
	}
}
