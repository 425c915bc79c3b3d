/*
 * Stores a dictionary as two parallel lists that Unity can serialize, where the key at each index
 * owns the value at the same index. Set appends a new key to both lists or overwrites an existing
 * value in place, and Remove deletes the pair at one index. Lookups scan the key list linearly.
 * Every method depends on the two lists staying equal in length and in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Basic <see cref="System.Collections.Generic.Dictionary{TKey, TValue}"/> implementation that will serialize with Unity.
/// This class is intended to be inherited and customized.
/// </summary>
/// <typeparam name="Key">The type used for keys.</typeparam>
/// <typeparam name="Value">The type used for values.</typeparam>
[Serializable]
public class SerializedDictionary<Key, Value> {
	
	[SerializeField] private List<Key> keys = new List<Key>();
	[SerializeField] private List<Value> values = new List<Value>();

	/// <summary>
	/// Gets the amount of elements in the dictionary.
	/// </summary>
	/// <value>The amount of elements in the dictionary.</value>
	public int Count { get { return keys.Count; } }

	/// <summary>
	/// Removes the value associated with the given key.
	/// </summary>
	/// <param name="key">The key to which the value is associated.</param>
	public void Remove(Key key) {
		// Missing keys are ignored; IndexOf finds the first match, and Set never adds a key twice.
		if (!keys.Contains(key)) {
			return;
		}
		int index = keys.IndexOf(key);
		keys.RemoveAt(index);
		values.RemoveAt(index);
	}

	/// <summary>
	/// Tries to get the value associated with the given key and return if found.
	/// </summary>
	/// <returns><c>true</c>, if the value is associated with the given key, <c>false</c> otherwise.</returns>
	/// <param name="key">The key to which the value is associated.</param>
	/// <param name="value">Value (out) that will be <c>default(Value)</c> if the key could not be found.</param>
	public bool TryGetValue(Key key, out Value value) {
		// Unequal list lengths mean the pairing is broken, so both lists are emptied and the
		// lookup fails; later calls start from an empty dictionary.
		if (keys.Count != values.Count) {
			keys.Clear();
			values.Clear();
			value = default(Value);
			return false;
		}
		if (!keys.Contains(key)) {
			value = default(Value);
			return false;
		}

		int index = keys.IndexOf(key);
		value = values[index];
		return true;
	}

	/// <summary>
	/// Gets the value (if any) associated with the given key.
	/// </summary>
	/// <returns>The value if the key is found, <c>default(Value)</c> otherwise.</returns>
	/// <param name="key">The key to which the value is associated with.</param>
	public Value Get(Key key) {
		// Unlike TryGetValue, this neither checks list lengths nor reports whether the key
		// existed, so a stored default value looks the same as a missing key.
		if (!keys.Contains(key)) {
			return default(Value);
		}

		int index = keys.IndexOf(key);
		return values[index];
	}

	/// <summary>
	/// Sets the given value for the associated key.
	/// </summary>
	/// <param name="key">The key to associate the value with.</param>
	/// <param name="value">The value to set.</param>
	public void Set(Key key, Value value) {
		if (!keys.Contains(key)) {
			keys.Add(key);
			values.Add(value);
			return;
		}

		int index = keys.IndexOf(key);
		values[index] = value;
	}
}
