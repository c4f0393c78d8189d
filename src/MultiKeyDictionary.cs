/*
 * Two-level dictionary that maps a first key to an inner dictionary keyed by a second key,
 * creating inner dictionaries on demand.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public new Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			// Reading an unknown key adds an empty inner dictionary, so even a lookup grows the
			// outer dictionary.
			if (!ContainsKey(key))
			{
				Add(key, new Dictionary<T2, T3>());
			}

			Dictionary<T2, T3> res;
			TryGetValue(key, out res);
			return res;
		}
	}

	/// <summary>
	/// Unlike the indexer, this check never adds entries.
	/// </summary>
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> res;
		TryGetValue(key1, out res);

		if (res == null)
		{
			return false;
		}

		return res.ContainsKey(key2);
	}
}
