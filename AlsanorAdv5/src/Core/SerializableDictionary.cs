/*
 * Lets Unity serialize a dictionary by mirroring it into two parallel lists, one of keys and one
 * of values. Before serialization the lists are refilled from the dictionary. After
 * deserialization the dictionary is rebuilt from the lists. The dictionary is never serialized
 * directly, and any edit goes through it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	/// <summary>
	/// Gives every generic version of the class one shared non-generic base type.
	/// </summary>
	public abstract class SerializableDictionary
	{}

	/// <summary>
	/// Base Class for Serializable Dictionaries in Unity<br>
	/// Purpose: Unity still can not serialize Dictionaries, thus this class based on
	/// 'ISerializationCallbackReceiver' interface has been created.
	/// </summary>
	public abstract class SerializableDictionary<TKey, TValue> : SerializableDictionary, ISerializationCallbackReceiver
	{
		[NonSerialized]
		private Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

		[SerializeField, HideInInspector]private List<TKey> _keys = new List<TKey>();

		[SerializeField, HideInInspector]private List<TValue> _values = new List<TValue>();

		public Dictionary<TKey, TValue> Dictionary
		{
			get
			{
				return _dictionary;
			}
		}

		/// <summary>
		/// Setting a value adds the key or overwrites it. Getting a missing key throws, as
		/// Dictionary does.
		/// </summary>
		public TValue this[TKey key]
		{
			get
			{
				return Dictionary[key];
			}
			set
			{
				Dictionary[key] = value;

			}
		}

		public void OnBeforeSerialize()
		{
			_keys.Clear();
			// The Keys and Values of a Dictionary enumerate in matching order, so index i in both
			// lists refers to the same entry.
			_keys.AddRange(_dictionary.Keys);
			_values.Clear();
			_values.AddRange(_dictionary.Values);
		}

		public void OnAfterDeserialize()
		{
			_dictionary.Clear();

			if (_keys.Count != _values.Count)
				throw new System.SystemException("SerializableDictionary out of sync!");

			for (int i = 0; i < _keys.Count; i++)
			{
				// Duplicate keys keep the first value. Example: keys [a, a] with values [1, 2]
				// give {a: 1}.
				if (!_dictionary.ContainsKey(_keys[i]))
				{
					_dictionary.Add(_keys[i], _values[i]);
				}
			}
		}
	}
}
