/*
 * Loads and saves one JSON-serialized T through ObscuredPrefs. When nothing is stored, the
 * constructor leaves Data at its default and _initialized false.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using VelraVel.Common.Runtime.Utils;
using UnityEngine;
using System;

public abstract class ObscuredPersistentData<T> where T : new() {

	protected readonly string _key;

	protected bool _initialized;

	public T Data { get; protected set; }

	protected ObscuredPersistentData(string levelId) {
		_key = GetKey(levelId);
		string rawJson = ObscuredPrefs.GetString(_key, null);
		if (rawJson == null) {
			return;
		}
		_initialized = true;
		Data = DataSerializer.Deserialize<T>(rawJson);
	}

	private string GetKey(string levelId) {
		// GetType gives the concrete subclass even inside the base constructor, e.g. LevelStars
		// with id 3 gives the key levelstars-3.
		return String.Format("{0}-{1}", GetType().Name.ToLower(), levelId);
	}

	public virtual void Save() {
		if (Data == null) {
			return;
		}
		string output = DataSerializer.Serialize(Data);
		ObscuredPrefs.SetString(_key, output);
	}
}
