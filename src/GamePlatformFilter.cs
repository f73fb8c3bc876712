/*
 * Narrows an array of games to those whose platform matches a toggled popup item, and returns
 * every game when nothing is toggled. The three lists are fields that each call clears and reuses,
 * while the result is a new array.
 */
using UnityEngine;
using System.Collections.Generic;
using DAO;

public class GamePlatformFilter
{
	private List<GamingPlatformDAO.GamingPlatform> lFilter;
	private List<Gaming_game> lDelete;
	private List<Gaming_game> toReturn;
	
	public GamePlatformFilter ()
	{
		lFilter = new List<GamingPlatformDAO.GamingPlatform> ();
		lDelete = new List<Gaming_game> ();
		toReturn = new List<Gaming_game> ();
	}
	
	public Gaming_game[] FilterData(Gaming_game[] input, UIPopupItem[] selected)
	{
		lDelete.Clear ();
		lFilter.Clear ();
		toReturn.Clear ();
		toReturn.AddRange(input);
		
		for (int i = 0; i< selected.Length; i++) {
			if(selected[i] == null) {
				continue;
			}
			if(selected[i].toggle.isOn) {
				// A toggled item's index is read as a platform value: with items 2 and 5 toggled,
				// only games whose Id_platform is 2 or 5 are kept.
				lFilter.Add((GamingPlatformDAO.GamingPlatform)selected[i].index);
			}
		}
		if (lFilter.Count > 0) {
			for (int i = 0; i < toReturn.Count; i++) {
				Gaming_game current = toReturn [i];
				if (!lFilter.Contains ((GamingPlatformDAO.GamingPlatform)(int)current.Id_platform)) {
					lDelete.Add(current);
				}
			}
			if(lDelete.Count > 0) {
				// Games are collected first and removed afterwards, so toReturn is not changed
				// while the loop walks it.
				toReturn.RemoveAll (g => lDelete.Contains (g));
			}
		}
		return toReturn.ToArray ();
	}
}
