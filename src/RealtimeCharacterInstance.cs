/*
 * Wraps one posed character and the camera that renders it to a texture. cSetup parents the player
 * model, turns it to face the camera, applies the youtuber's avatar and starts the tutor idle
 * pose, then sets hasToRecreate. Update then builds the render texture, points the camera at it
 * and passes it to the callback. Resuming the app sets the flag again, so the texture is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RealtimeCharacterInstance : MonoBehaviour
{
	Camera myCamera;
	public GameObject player;
	public int id;
	Animator animator;
	RenderTexture renderTexture;
	RealtimeCharacterGenerator.OnComplete callback;
	YoutuberController youtuber;
	bool hasToRecreate;

	public IEnumerator cSetup( YoutuberController _y, int _id, RealtimeCharacterGenerator.OnComplete _callback)
	{
		
		if (this == null || player == null)
		{
			
			yield break;
		}

		GameObject curr = null;
		PlayerCustomizer customizer = null;
		// Errors while placing the model are only logged; a null customizer then ends setup after
		// the first frame.
		try
		{
			id = _id;
			youtuber = _y;
			callback = _callback;
			curr = player;
			myCamera = transform.GetComponentInChildren<Camera>();
			curr.transform.SetParent(transform);
			curr.transform.localPosition = new Vector3(0, -0.503f, 2);
			curr.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			customizer = curr.GetComponent<PlayerCustomizer>();
		}catch(System.Exception e)
		{
			Debug.LogError(e.Message);
			Debug.LogError(e.StackTrace);
		}

		

		// Yields a frame, then checks whether the object was destroyed in the meantime before
		// using it.
		yield return null;

		AvatarData avatar = _y.avatar;
		
		if (this == null || this.gameObject == null)
		{
			hasToRecreate = true;
			yield break;
		}
		if (curr == null || customizer == null)
		{

			yield break;
		}

		

		yield return StartCoroutine(customizer.cCustomize(avatar, null, true));

		

		Animator rootAnimator = curr.transform.Find("root_smr").GetComponent<Animator>();
		rootAnimator.Play("Base Layer.Pose tuto.anim_tutor_idle");
		animator = rootAnimator;


		yield return null;
		// Set only after the avatar is applied, so the first texture is created after
		// customization.
		hasToRecreate = true;
	}

	public void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			hasToRecreate = true;
		}
	}
	public void Update()
	{
		if (hasToRecreate)
		{
			hasToRecreate = false;
			if (renderTexture != null)
			{
				renderTexture.Release();
			}

			// 1024x1024 with a 32-bit depth buffer and 2x multisampling. The previous texture is
			// released first, and the callback runs on every rebuild.
			renderTexture = new RenderTexture(1024, 1024, 32, RenderTextureFormat.ARGB32);
			renderTexture.antiAliasing = 2;
			renderTexture.filterMode = FilterMode.Trilinear;
			renderTexture.name = "RT_Youtuber_" + youtuber.name + "_" + youtuber.GetID();
			if(myCamera != null && myCamera.gameObject)
			{
				myCamera.targetTexture = renderTexture;
			}

			if (callback != null)
				callback(renderTexture, id);
		}
	}

	private void OnDestroy()
	{
		StopAllCoroutines();
		StopCoroutine("cSetup");
	}

	public void SetTrigger(RealtimeCharacterGenerator.eAnimTrigger _trigger)
	{
		if (animator == null)
			return;

		if(_trigger == RealtimeCharacterGenerator.eAnimTrigger.Hint)
		{
			// Random.Range(0, 2) on ints gives 0 or 1, choosing between two hint triggers.
			animator.SetTrigger("archienemigo_trigger_hint_" + Random.Range(0, 2));
		}

		if (_trigger == RealtimeCharacterGenerator.eAnimTrigger.Gameover)
		{
			animator.SetTrigger("tutor_game_over");
		}
	}

	public RenderTexture GetRT()
	{
		return renderTexture;
	}

	public void Release()
	{
		StopAllCoroutines();
		// Destroys the camera's texture before the GameObject itself is destroyed.
		Destroy(myCamera.targetTexture);
		myCamera.targetTexture = null;
		DestroyImmediate(this.gameObject);
	}
}
