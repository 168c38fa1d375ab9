/*
 * Builds a same-length array by applying mapper to each element in order.
 */
using System;

namespace Utils {
	static class ArrayExtensions {
		public static To[] map<From, To>(this From[] source, Func<From, To> mapper) {
			To[] result = new To[source.Length];

			for(int i = 0; i < source.Length; i++)
				result[i] = mapper(source[i]);

			return result;
		}
	}
}
