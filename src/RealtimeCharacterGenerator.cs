/*
 * Holds a singleton that survives scene loads and builds characters rendered to textures. GetRT
 * numbers a new request, clones the disabled prefab under this object and runs the clone's setup,
 * then passes the texture and id to the callback. SetTrigger and Release look up a clone by that
 * id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RealtimeCharacterGenerator : MonoBehaviour
{
	private static RealtimeCharacterGenerator _instance = null;

	public RealtimeCharacterInstance prefabInstance;
	public enum eAnimTrigger { Hint, Gameover }
	List<RealtimeCharacterInstance> instances;
	Vector3 startingPos;
	int id;

	public delegate void OnComplete(RenderTexture rt, int id);

	public static RealtimeCharacterGenerator Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<RealtimeCharacterGenerator>();

				if (_instance != null)
				{
					DontDestroyOnLoad(_instance.gameObject);
				}
			}

			return _instance;
		}
	}


	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;

			// DontDestroyOnLoad only works on root objects, so a nested generator becomes the
			// instance but is not kept across loads.
			if (transform.root.Equals(transform))
			{
				DontDestroyOnLoad(this);
			}
		}
		else if (this != _instance)
		{
			// Later copies destroy their whole GameObject so that only one generator remains.
			Destroy(gameObject);
		}
	}

	public void Start()
	{



		if (instances != null)
		{
			for (int a = 0; a < instances.Count; a++)
			{
				instances[a].Release();
			}
			instances.Clear();
		}
		instances = new List<RealtimeCharacterInstance>();
		prefabInstance.gameObject.SetActive(false);
		id = 0;
		startingPos = transform.position;

	}

	public void Release(int _id)
	{
		RealtimeCharacterInstance instance = instances.Find(i => i.id == _id);
		if (instance != null)
		{
			instances.Remove(instance);
			instance.Release();
		}
	}

	public void GetRT(YoutuberController _youtuber, OnComplete _callback)
	{
		id++;
		StartCoroutine(cGetRT(_youtuber, _callback));
	}

	public void SetTrigger(eAnimTrigger _trigger, int _id)
	{
		RealtimeCharacterInstance instance = instances.Find(i => i.id == _id);
		if(instance != null)
		{
			instance.SetTrigger(_trigger);
		}
	}

	IEnumerator cGetRT(YoutuberController _youtuber, OnComplete _callback)
	{
		GameObject newInstance = GameObject.Instantiate(prefabInstance.gameObject, startingPos, Quaternion.identity);
		newInstance.transform.SetParent(transform);
		newInstance.SetActive(true);
		// Each clone starts 10 units further along x than the one before.
		startingPos.x += 10f;

		RealtimeCharacterInstance rtInstance = newInstance.GetComponent<RealtimeCharacterInstance>();
		instances.Add(rtInstance);

		yield return rtInstance.cSetup(_youtuber,id,_callback);
		yield return null;
		if(_callback != null)
		{
			// The instance also calls this same callback each time it rebuilds its texture, so
			// callers may receive it more than once.
			_callback(rtInstance.GetRT(),rtInstance.id);
		}
	}
}
