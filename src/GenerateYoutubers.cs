/*
 * Produces 128x128 face portraits of youtubers, one at a time. GetPhoto answers at once from the
 * "faces" file cache or queues a request. Update starts cGetPhoto for the next request only while
 * none is running, and every exit of cGetPhoto clears isGenerating. cGetPhoto builds a posed copy
 * of player, and TakePhoto renders it through cam with the scene lights swapped for extraLight.
 * The result is cached and passed to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GenerateYoutubers : MonoBehaviour
{
	/// <summary>
	/// One queued portrait request: the youtuber, the callback, and caller data that is passed back
	/// unchanged.
	/// </summary>
	public class Data
	{
		public OnComplete callback;

		public YoutuberController youtuber;

		public Object data;

		public Data(YoutuberController _youtuber, OnComplete _callback, Object _data)
		{
			youtuber = _youtuber;
			callback = _callback;
			data = _data;
		}
	}

	public delegate void OnComplete(Sprite sprite, Object data);

	private bool isGenerating;

	private Queue<Data> queue = new Queue<Data>();

	public GameObject player;

	public Camera cam;

	public GameObject extraLight;

	private Light[] sceneLights;

	private bool[] sceneLightStatus;

	private Texture2D myTexture2D;

	private void Awake()
	{
		SceneManager.sceneLoaded += OnLevelLoaded;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnLevelLoaded;
	}

	private void SaveLightStatus()
	{
		for (int i = 0; i < sceneLights.Length; i++)
		{
			if (!(sceneLights[i] == null))
			{
				sceneLightStatus[i] = sceneLights[i].gameObject.activeSelf;
			}
		}
	}

	private void RestoreLightStatus()
	{
		for (int i = 0; i < sceneLights.Length; i++)
		{
			if (!(sceneLights[i] == null))
			{
				sceneLights[i].gameObject.SetActive(sceneLightStatus[i]);
			}
		}
	}

	private void DisableAllLights()
	{
		for (int i = 0; i < sceneLights.Length; i++)
		{
			if (!(sceneLights[i] == null))
			{
				sceneLights[i].gameObject.SetActive(false);
			}
		}
	}

	private void OnLevelLoaded(Scene _scene, LoadSceneMode _mode)
	{
		sceneLights = Object.FindObjectsOfType<Light>();
		// With no lights the old status array is kept; the light loops then run zero times because
		// they use sceneLights.Length.
		if (sceneLights.Length > 0)
		{
			sceneLightStatus = new bool[sceneLights.Length];
		}
	}

	public IEnumerator cLoad()
	{
		yield break;
	}

	public void Start()
	{
		// The camera stays off so it renders only when TakePhoto calls Render.
		cam.enabled = false;
	}

	private void Update()
	{
		if (!isGenerating && queue.Count > 0)
		{
			Data data = queue.Dequeue();
			isGenerating = true;
			StartCoroutine(cGetPhoto(data.youtuber, data.callback, data.data));
		}
	}

	public void GetPhoto(YoutuberController _youtuber, OnComplete _callback, Object _extraData = null)
	{
		// Requests without data are dropped with no callback, since the cache key is built from
		// that data.
		if (_youtuber == null || _youtuber.data == null)
		{
			return;
		}
		Sprite sprite = FileCacheManager.GetPhotoSprite("faces", getYoutuberUniqueId(_youtuber.data), new Vector2(0.5f, 0.5f));
		if (sprite != null)
		{
			if (_callback != null)
			{
				_callback(sprite, _extraData);
			}
			return;
		}

		// On a cache miss the photo is made later by Update, so the callback fires on a later
		// frame.
		Data item = new Data(_youtuber, _callback, _extraData);
		queue.Enqueue(item);
	}

	private IEnumerator cGetPhoto(YoutuberController _youtuber, OnComplete _callback, Object data = null)
	{
		if (_youtuber == null || player == null)
		{
			// An early exit here clears isGenerating so the queue keeps moving.
			isGenerating = false;
			yield break;
		}
		GameObject go = Object.Instantiate(player.gameObject);
		if (go == null)
		{
			isGenerating = false;
			yield break;
		}
		go.transform.SetParent(this.transform.parent);
		go.transform.localPosition = Vector3.zero;
		PlayerCustomizer pc = go.GetComponent<PlayerCustomizer>();
		if (pc == null)
		{
			isGenerating = false;
			yield break;
		}
		yield return null;
		AvatarData avatar = _youtuber.avatar;
		yield return StartCoroutine(pc.cCustomize(avatar, null, true, true));
		yield return null;
		// Body animators are frozen halfway into idle and the face on a neutral happy pose, so
		// enabled animators show a still pose.
		for (int i = 0; i < pc.animatorsBasic.Count; i++)
		{
			if (!(pc.animatorsBasic[i] == null) && pc.animatorsBasic[i].enabled)
			{
				pc.animatorsBasic[i].Play("anim_stand_idle", 0, 0.5f);
				pc.animatorsBasic[i].speed = 0f;
			}
		}
		Animator expAnim = pc.GetAnimatorExpression();
		if (expAnim != null)
		{
			expAnim.Play("face_neutralHAPPY", 0, 0.2f);
			expAnim.speed = 0f;
		}
		yield return null;
		yield return StartCoroutine(TakePhoto());
		Object.DestroyImmediate(go);
		if (myTexture2D != null)
		{
			FileCacheManager.SetPhoto("faces", getYoutuberUniqueId(_youtuber.data), myTexture2D, true);
		}

		if (_callback != null)
		{
			// The callback still runs, with a null sprite, when no texture was produced.
			Sprite sprite = (!myTexture2D) ? null : Sprite.Create(myTexture2D, new Rect(0f, 0f, myTexture2D.width, myTexture2D.height), new Vector2(0.5f, 0.5f));
			_callback(sprite, data);
		}
		yield return null;
		isGenerating = false;
	}

	public IEnumerator TakePhoto()
	{
		myTexture2D = new Texture2D(128, 128, TextureFormat.ARGB32, true);
		myTexture2D.filterMode = FilterMode.Bilinear;
		RenderTexture rt = new RenderTexture(128, 128, 24);
		rt.format = RenderTextureFormat.ARGB32;
		// Lights and ambient are changed and restored around cam.Render only, with no yield in
		// between, so ordinary frames draw with the scene's own lighting.
		yield return new WaitForEndOfFrame();
		SaveLightStatus();
		DisableAllLights();
		extraLight.SetActive(true);
		cam.enabled = true;
		Color ambient = RenderSettings.ambientLight;
		RenderSettings.ambientLight = new Color(0.9f, 0.9f, 0.9f, 1f);
		cam.targetTexture = rt;
		cam.Render();
		RenderSettings.ambientLight = ambient;
		RestoreLightStatus();
		extraLight.SetActive(false);
		// Pixels are read one frame after the render, from rt set as the active render texture.
		yield return null;
		RenderTexture.active = rt;
		myTexture2D.ReadPixels(new Rect(0f, 0f, 128f, 128f), 0, 0);
		myTexture2D.Apply();
		cam.targetTexture = null;
		RenderTexture.active = null;
		cam.enabled = false;
		Object.DestroyImmediate(rt);
	}

	public static string getYoutuberUniqueId(DAO.Youtuber y)
	{
		// Example: Id 7, Name Ann and Sex 1 give the key "7_Ann_1".
		return y.Id + "_" + y.Name + "_" + y.Sex;
	}
}
