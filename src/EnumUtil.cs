/*
 * Caches enum member lists per type so Enum.GetValues runs once per enum. GetValues fills an array
 * cache, GetValueList builds a typed list from it and keeps that in a second cache, GetLength
 * reads the array length, and GetOneRandom picks one member at random. The caches and the scratch
 * type field are static and shared by every caller.
 */
using System;
using System.Collections.Generic;

public static class EnumUtil {

	/// <summary>
	/// The cached array itself is handed back on each later call, so changing its elements changes
	/// what every caller sees.
	/// </summary>
	private static Dictionary <Type, Array> _enumGetValuesCache = new Dictionary<Type, Array>();
	private static Dictionary <Type, object> _enumGetValueListsCache = new Dictionary<Type, object>();

	/// <summary>
	/// Overwritten at the start of each call.
	/// </summary>
	private static Type _typeAux;

	private static readonly System.Random _rand = new System.Random();
	
	/// <summary>
	/// T must be an enum type: Enum.GetValues throws ArgumentException otherwise, and nothing is
	/// cached.
	/// </summary>
	public static Array GetValues<T>() {
		_typeAux = typeof(T);
		if (_enumGetValuesCache.ContainsKey(_typeAux)) { return _enumGetValuesCache[_typeAux]; }
		
		Array cachedValue = Enum.GetValues(_typeAux);		
		_enumGetValuesCache.Add(_typeAux, cachedValue);
		return cachedValue;
	}
    public static List<T> GetValueList<T>() {
		_typeAux = typeof(T);
        if (_enumGetValueListsCache.ContainsKey(_typeAux)) {
            return (List<T>)_enumGetValueListsCache[_typeAux];
        }

        // Built from the array cache, so one GetValues call per type serves both caches.
        Array cachedValues = GetValues<T>();
        List<T> list = new List<T>(cachedValues.Length);
        for (int i = 0; i < cachedValues.Length; i++) {
            list.Add((T)cachedValues.GetValue(i));
        }
        _enumGetValueListsCache.Add(_typeAux, list);
        return list;		
	}
	public static int GetLength<T>() {
		_typeAux = typeof(T);
		if (_enumGetValuesCache.ContainsKey(_typeAux)) { return _enumGetValuesCache[_typeAux].Length; }		
		
		Array cachedValue = GetValues<T>();		
		return cachedValue.Length;
	}

	public static T GetOneRandom<T>() {
		Array cachedValue = GetValues<T>();
		// One shared Random is used for all calls, so calls very close together still differ.
		System.Random rand = _rand;
        T cachedValueRet = ((T)cachedValue.GetValue(rand.Next(cachedValue.Length)));
		return cachedValueRet;
	}

}
