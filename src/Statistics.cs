/*
 * UpdateStats ignores its arguments and returns at once; GetStat returns 0 for every key.
 */
using UnityEngine;

public static class Statistics {
	
	public static void UpdateStats(string key, int how) {
		return;
	}
	
	public static float GetStat(string key) {
		return (0);
	}
	
}
