/*
 * Flies small sprite particles across the UI, such as experience or money icons, from a start
 * point to a destination. Start fills a pool of twenty inactive copies of a prefab. Each Add call
 * takes a free copy, sets its sprite and position, and starts a three-stage iTween flight. Each
 * stage's oncomplete calls the next method on this object: the particle rises, drops a little,
 * then flies to the destination, where it is deactivated back into the pool and its callback runs.
 */
using DAO;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIExpParticlesFX : MonoBehaviour {

    /// <summary>
    /// Pool of particle animators; an instance counts as free while its GameObject is inactive.
    /// </summary>
    List<Animator> instances;
    public GameObject originalPrefab;
	public Transform desti;
	Transform destitemp;

	public GameObject objXpBar;

	public Sprite xpSprite;
	public Sprite moneySprite;
	public Sprite eSprite;
	public Sprite cSprite;
	public Sprite pSprite;

	public Sprite violet;
	public Sprite blue;
	public Sprite orange;
	public Sprite brown;
	public Sprite green;
	public Sprite views;
	public Sprite subs;

	/// <summary>
	/// Durations in seconds of the rise, the drop and the final flight.
	/// </summary>
	public float TimeFirstUp = 0.4f;
	public float TimeSecondDown = 0.5f;
	public float TimeThirdDestination = 0.5f;

	void Start () {

        instances = new List<Animator>();
        //Instantiate prefabs
        for (int i = 0; i < 20; i++) {
            GameObject obj = MonoBehaviour.Instantiate(originalPrefab);
            obj.transform.SetParent(transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.transform.localRotation = Quaternion.identity;
            obj.SetActive(false);
            instances.Add(obj.GetComponent<Animator>());
        }

		// The prefab itself is hidden so that only pooled copies show.
		originalPrefab.SetActive(false);


    }

    /// <summary>
    /// Starts a particle at another object's world position. When all twenty are busy the call
    /// returns and the callback never runs.
    /// </summary>
    public void Add(GameObject Origin, GameObject destination, YoutubersEnums.FXType type, ParticleFX.OnAnimFinish _callback = null) {
        Animator anim = GetBombilla();
        if (anim == null) {
            return;
        }
        ParticleFX pfx = anim.gameObject.GetComponent<ParticleFX>();
        pfx.callback = _callback;
        anim.GetComponent<Image>().sprite = AssignSprite(type);
        (anim.transform as RectTransform).anchoredPosition3D = Origin.transform.position;
		anim.gameObject.transform.position = Origin.transform.position;
		anim.gameObject.SetActive(true);
		anim.gameObject.transform.localScale = Vector3.one * 0.4f;
        startAnimation(anim, destination);
    }

    public void Add(YoutubersEnums.FXType type, Vector3 worldPos, GameObject destination, ParticleFX.OnAnimFinish _callback = null, bool down = false) {

        // The world point is projected through the main camera and then into this rect through the
        // UI camera, so a scene position lands at the matching spot on screen.
        Vector3 pos_screen = Game.instance.cameras.mainCamera.WorldToScreenPoint(worldPos);
        Vector3 worldPosition;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, new Vector2(pos_screen.x, pos_screen.y), UISpawner.myCamera, out worldPosition);
       
        Animator anim = GetBombilla();
        if (anim == null) {
            return;
        }
        ParticleFX pfx = anim.gameObject.GetComponent<ParticleFX>();
        pfx.callback = _callback;
        anim.GetComponent<Image>().sprite = AssignSprite(type);
        (anim.transform as RectTransform).anchoredPosition3D =transform.InverseTransformPoint(worldPosition);
        anim.gameObject.SetActive(true);
        anim.gameObject.transform.localScale = Vector3.one * 0.4f;
        startAnimation(anim, destination);
    }

    /// <summary>
    /// Unlisted types fall back to the experience sprite.
    /// </summary>
    Sprite AssignSprite(YoutubersEnums.FXType type) {
		switch (type) {
			case YoutubersEnums.FXType.blue:
				return blue;

			case YoutubersEnums.FXType.green:
				return green;

			case YoutubersEnums.FXType.orange:
				return orange;

			case YoutubersEnums.FXType.violet:
				return violet;

			case YoutubersEnums.FXType.brown:
				return brown;

			case YoutubersEnums.FXType.content:
				return cSprite;

			case YoutubersEnums.FXType.exposure:
				return eSprite;

			case YoutubersEnums.FXType.money:
				return moneySprite;

			case YoutubersEnums.FXType.publish:
				return pSprite;

			case YoutubersEnums.FXType.xp:
				return xpSprite;

            case YoutubersEnums.FXType.subs:
                return subs;

            case YoutubersEnums.FXType.views:
                return views;

            default:
				return xpSprite;
		}
	}
    void startAnimation(Animator anim, GameObject  destination) {
		// Grows from the 0.4 start scale to full size after a 0.1 second delay, with a bounce.
		iTween.ScaleTo(anim.gameObject, iTween.Hash(
				"scale", Vector3.one,
				"delay", 0.1f,
				"time", 0.29f,
				"easetype", iTween.EaseType.easeOutBounce
																 ));
        // A null destination falls back to desti.
        if (destination == null) {
            destination = desti.gameObject;
        }
		// First stage: rise one world unit. The particle and its destination travel as
		// oncompleteparams to the next stage.
		iTween.MoveTo(anim.gameObject, iTween.Hash(
				"position", anim.transform.position + Vector3.up * 1,
				"time", TimeFirstUp,
				"easetype", iTween.EaseType.easeOutQuad,
				"oncomplete", "OnCompleteFirst",
				"oncompletetarget", gameObject,
				"oncompleteparams", new UnityEngine.Object[] { anim.gameObject, destination.gameObject }
															 ));


    }

	void OnCompleteFirst(UnityEngine.Object[] obj) {

        GameObject go = (GameObject)obj[0];

        //Calculate two points for a middle curve
        Vector3 pos = go.transform.position;
        // Second stage follows a two-point path 0.25 units down, a short drop before heading off.
        Vector3 down = go.transform.position - new Vector3(0, 0.25f, 0);
        List<Vector3> path = new List<Vector3>();
        path.Add(pos);
        path.Add(down);

		// Snaps to full scale in case the first scale tween has not finished.
		go.transform.localScale = Vector3.one;

        iTween.ScaleTo(go, iTween.Hash(
                "scale", Vector3.one,
                "easetype", iTween.EaseType.easeOutQuad

                ));

        iTween.MoveTo(go, iTween.Hash(
                "path", path.ToArray(),
                "time", TimeSecondDown,
                "easetype", iTween.EaseType.easeOutQuad,
                "oncomplete", "OnCompleteSecond",
                "oncompletetarget", gameObject,
                "oncompleteparams", new UnityEngine.Object[] { obj[0], obj[1] }
                                                             ));
    }

    void OnCompleteSecond(UnityEngine.Object[] obj) {

        GameObject anim = (GameObject)obj[0];
        GameObject destination = (GameObject)obj[1];

		// The destination is read through the UI camera at this moment, so a target that moved
		// during the first two stages is still reached.
		Vector3 pos_screen = UIController.instance.uiCamera.WorldToScreenPoint(destination.transform.position);
        Vector3 worldPosition;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, new Vector2(pos_screen.x, pos_screen.y), UISpawner.myCamera, out worldPosition);


        Vector3 pos = anim.transform.position;
        Vector3 destination_pos = worldPosition;
        List<Vector3> path = new List<Vector3>();
        path.Add(pos);
        path.Add(destination_pos);

		anim.transform.localScale = Vector3.one;

		iTween.ScaleTo(anim, iTween.Hash(
				"scale", Vector3.one,
				"time", 0.6f,
				"easetype", iTween.EaseType.easeOutBounce
				));

		iTween.MoveTo(anim, iTween.Hash(
				"path", path.ToArray(),
				"time", TimeThirdDestination,
				"easetype", iTween.EaseType.easeOutQuad,
				"oncomplete", "OnCompleteThird",
				"oncompletetarget", gameObject,
				"oncompleteparams", anim
															 ));


	}

	/// <summary>
	/// Deactivating before invoking the callback returns the instance to the pool first, so the
	/// callback can already start a new particle with it.
	/// </summary>
	void OnCompleteThird(UnityEngine.Object obj) {

        GameObject go = (GameObject)obj;
        go.SetActive(false);
        ParticleFX pfx = go.GetComponent<ParticleFX>();
        if (pfx.callback != null) {
            pfx.callback.Invoke();
        }
    }
    Animator GetBombilla() {
        // Returns null when no instance is inactive.
        return instances.Find(b => { return !b.gameObject.activeSelf; });
    }
}
