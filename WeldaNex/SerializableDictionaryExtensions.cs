using System;
using System.Collections.Generic;

namespace WeldaNex {
	public static class SerializableDictionaryExtensions {
		///<summary>Like ToDictionary: one entry per item, keyed by keySelector. Throws on a repeated key.</summary>
		public static SerializableDictionary<TKey,TValue> ToSerializableDictionary<T,TKey,TValue>(this IEnumerable<T> source,Func<T,TKey> keySelector,
			Func<T,TValue> valueSelector)
		{
			SerializableDictionary<TKey,TValue> retVal=new SerializableDictionary<TKey,TValue>();
			foreach(T item in source) {
				retVal.Add(keySelector(item),valueSelector(item));
			}
			return retVal;
		}
	}
}
