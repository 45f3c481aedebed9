using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections;

namespace Dungeon.Model
{
	#region List-based Cache

	/// <summary>
	/// Implementation of a First-In, First-Out fixed size cache list. Each inserted element
	/// will occupy the first free space, until the last position is filled, then it will
	/// return to the first position, overriding the first values. The size of the cache
	/// is set on the constructor.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	[DataContract]
	public class FifoListCache<T> : IEnumerable<T>, IEnumerable
	{
		[DataMember]
		private int next;
		[DataMember]
		private int size;
		[DataMember]
		private T[] Values;

		public FifoListCache(int size)
		{
			this.Values = new T[size];
			this.next = 0;
			this.size = size;
		}

		public void Add(T value)
		{
			Values[next++] = value;
			if (next == size)
			{
				next = 0;
			}
		}

		public IEnumerator<T> GetEnumerator()
		{
			return new FifoListCacheIterator<T>(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new FifoListCacheIterator<T>(this);
		}

		// IEnumerator<T> implementation for this Cache
		protected class FifoListCacheIterator<U> : IEnumerator<U>
		{
			private int current;
			private int end;
			private bool started;

			private FifoListCache<U> Cache;

			public FifoListCacheIterator(FifoListCache<U> cache)
			{
				this.Cache = cache;
				end = current = cache.next;
			}

			public U Current
			{
				get { return Cache.Values[current]; }
			}

			object IEnumerator.Current
			{
				get { return Cache.Values[current]; }
			}

			public bool MoveNext()
			{
				if (!started)
				{
					started = true;
					return Cache.size > 0;
				}
				current++;
				if (current == Cache.size)
				{
					current = 0;
				}
				return (current != end);
			}

			public void Reset()
			{
				current = end;
				started = false;
			}

			public void Dispose() { }
		}
	}

	#endregion List-based Cache

	#region Fixed size array-based Cache

	/// <summary>
	/// Implementation of First-In, First-Out fixed size cache Dictionary-based. Each 
	/// inserted element is stored in a key-value pair, and will override 
	/// the first values if there are no spare cache positions to put the new
	/// element. The size of the cache is set on the constructor.
	/// </summary>
	/// <typeparam name="TKey"></typeparam>
	/// <typeparam name="TValue"></typeparam>
	[DataContract]
	public class FifoDictionaryCache<TKey, TValue>
	{
		[DataMember]
		private int next;
		[DataMember]
		private int size;
		[DataMember]
		private KeyValuePair<TKey, TValue>[] Pairs;
		private int empty;

		public FifoDictionaryCache(int size)
		{
			this.Pairs = new KeyValuePair<TKey, TValue>[size];
			this.empty = size;
			this.next = 0;
			this.size = size;
		}

		public void Add(TKey key, TValue value)
		{
			Pairs[next++] = new KeyValuePair<TKey, TValue>(key, value);
			if (empty > 0)
			{
				empty--;
			}
			if (next == size)
			{
				next = 0;
			}
		}

		public bool Contains(TKey key)
		{
			for (int i = 0; i < size - empty; i++)
			{
				KeyValuePair<TKey, TValue> pair = Pairs[i];
				if (pair.Key != null && pair.Key.Equals(key))
				{
					return true;
				}
			}
			return false;
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			for (int i = 0; i < size - empty; i++)
			{
				KeyValuePair<TKey, TValue> pair = Pairs[i];
				if (pair.Key != null && pair.Key.Equals(key))
				{
					value = pair.Value;
					return true;
				}
			}
			value = default(TValue);
			return false;
		}
	}

	#endregion Fixed size array-based Cache
}
