/*
 * Scene-wide holder for the hover camera and a list of Hover components, found lazily with
 * FindObjectOfType. Start runs Awake again on each non-null listed hover.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HoverContainer : MonoBehaviour {
	private static HoverContainer _instance;
	public static HoverContainer Instance{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(HoverContainer)) as HoverContainer;
			}
			return _instance;
		}
	}
	public List<Hover> hovers;
	public Camera theCamera;
	
	// Use this for initialization
	void Start () {
		StartCoroutine (cStuff ());
	}
	
	private IEnumerator cStuff()
	{
		foreach (Hover h in hovers) {
			if(h == null)
				continue;
			h.Awake();
		}
		yield break;
	}
}
