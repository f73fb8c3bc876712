/*
 * Stages the wedding as a Place. cSetup pauses the engine and marks the upcoming party as
 * attended. It then builds the player's and the partner's avatars, seats up to 16 guests, and
 * starts the camera animation, the music and the achievement. Invoke ends the scene 30 seconds
 * later through finalizarEscena and cEnd. justMarriedYoutuberID keeps the partner's id in a static
 * field that stays readable after the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wedding : Place
{
	public static int justMarriedYoutuberID = -1;

	public Transform[] trSitPositions;

	public Animator animatorCamera;

	public GameObject originalPlayer;

	public RuntimeAnimatorController activeRuntimeController;

	public RuntimeAnimatorController passiveRuntimeController;

	private Animator animatorActive;

	private Animator animatorPassive;

	private int maxInvitados;

	public void finalizarEscena()
	{
		base.StartCoroutine(cEnd());
	}

	public override IEnumerator cEnd()
	{
		// Stops this component's coroutines and returns the youtuber to Idle before the base Place
		// ending runs.
		StopAllCoroutines();
		Game.instance.GetEngine().youtuber.setAction(YoutuberController.YoutuberAction.Idle);
		Debug.Log("Go Back");
		yield return StartCoroutine(base.cEnd());
	}

	public override IEnumerator cSetup()
	{
		if (Engine.Get() != null && !Engine.Get().game_paused)
		{
			Engine.Get().pause();
		}
		animatorCamera.enabled = false;
		// This is the number of seats filled, so trSitPositions needs at least this many entries.
		maxInvitados = 16;
		DAO.Event evt = Game.instance.GetEngine().youtuber.GetFutureParty();
		evt.Assisted = 1L;
		evt.Save();
		Game.instance.GetEngine().events.PlayerAssistedToEvent((int)evt.Id);

		DAO.Event_data eventData = EventDAO.GetEventData((int)Game.instance.GetEngine().youtuber.GetFutureParty().Id_event);
		int dresscode = (int)eventData.Dresscode;
		int dresscode_color = (int)eventData.Dresscode_color;
		yield return null;
		AvatarData activeAvatar = null;
		AvatarData passiveAvatar = null;
		if (Game.instance.GetEngine() != null)
		{
			Game.currentEngine = Game.instance.GetEngine();
		}
		if (Game.currentEngine == null)
		{
			activeAvatar = AvatarData.CreateRandom();
			passiveAvatar = AvatarData.CreateRandom();
		}
		else
		{
			activeAvatar = Game.currentEngine.youtuber.avatar;
			// The partner is the first friend in currentFriendsParty, built into a fresh
			// controller to get its avatar.
			DAO.Youtuber yt = YoutuberDAO.GetYoutuber((int)Game.currentEngine.youtuber.currentFriendsParty[0].Youtuber);
			yield return null;
			YoutuberController yc = new YoutuberController();
			yield return null;
			yc.Init(yt);
			passiveAvatar = yc.avatar;
			justMarriedYoutuberID = (int)yt.Id;
		}

		GameObject active = UnityEngine.Object.Instantiate<GameObject>(originalPlayer, Vector3.zero, Quaternion.identity);
		PlayerCustomizer pc = active.GetComponent<PlayerCustomizer>();
		if (pc != null)
		{
			yield return StartCoroutine(pc.cCustomize(activeAvatar, null, true));
		}
		animatorActive = active.GetComponentInChildren<Animator>();
		// Both animators stay frozen at speed 0 until all guests are placed, then start together.
		animatorActive.speed = 0f;
		animatorActive.runtimeAnimatorController = activeRuntimeController;

		// The partner and guests use dresscode 1 whatever the event's value; the colour is 1 for a
		// female partner and 2 otherwise.
		dresscode = 1;
		if (passiveAvatar.sex == AvatarData.ESex.Female)
		{
			dresscode_color = 1;
		}
		else
		{
			dresscode_color = 2;
		}

		GameObject passive = UnityEngine.Object.Instantiate<GameObject>(originalPlayer, Vector3.zero, Quaternion.identity);
		pc = passive.GetComponent<PlayerCustomizer>();

		if (pc != null)
		{
			yield return StartCoroutine(pc.cCustomize(Game.instance.GetNewAvatarFromDresscodes(passiveAvatar, dresscode, dresscode_color), null, true));
		}
		animatorPassive = passive.GetComponentInChildren<Animator>();
		animatorPassive.speed = 0f;
		animatorPassive.runtimeAnimatorController = passiveRuntimeController;
		yield return null;
		List<DAO.Friend_data> list = FriendData.GetAll();
		int sitPos = 0;
		if (list != null)
		{
			foreach (DAO.Friend_data item in list)
			{
				// Range's upper bound is exclusive for ints, so each friend gets colour 1 or 2.
				dresscode_color = UnityEngine.Random.Range(1, 3);
				GameObject go = UnityEngine.Object.Instantiate<GameObject>(originalPlayer, Vector3.zero, Quaternion.identity);
				PlayerCustomizer friendpc = go.GetComponent<PlayerCustomizer>();
				AvatarData otherAvatar = YoutuberDAO.GetYoutuberController((int)item.Youtuber).avatar;
				if (friendpc != null)
				{
					yield return StartCoroutine(friendpc.cCustomize(Game.instance.GetNewAvatarFromDresscodes(otherAvatar, dresscode, dresscode_color), null, true));
				}
				go.transform.position = trSitPositions[sitPos].position;
				go.transform.rotation = trSitPositions[sitPos].rotation;
				// The guest's animator comes from the child named root_smr, not from the spawned
				// root.
				Animator a = go.transform.Find("root_smr").GetComponent<Animator>();
				a.Play("Wedding.anim_chair_sit_idle");
				sitPos++;
				// Seating stops at 16 friends, and the break skips the frame wait.
				if (sitPos >= maxInvitados)
				{
					break;
				}
				yield return null;
			}
		}
		if (sitPos < maxInvitados)
		{
			// Remaining seats get random avatars in the last colour chosen above, or in the
			// partner's colour if there were no friends.
			for (int i = sitPos; i < maxInvitados; i++)
			{
				GameObject go = UnityEngine.Object.Instantiate<GameObject>(originalPlayer, Vector3.zero, Quaternion.identity);
				PlayerCustomizer friendpc = go.GetComponent<PlayerCustomizer>();
				if (friendpc != null)
				{
					yield return StartCoroutine(friendpc.cCustomize(Game.instance.GetNewAvatarFromDresscodes(AvatarData.CreateRandom(), dresscode, dresscode_color), null, true));
				}
				go.transform.position = trSitPositions[i].position;
				go.transform.rotation = trSitPositions[i].rotation;
				Animator a = go.transform.Find("root_smr").GetComponent<Animator>();
				a.Play("Wedding.anim_chair_sit_idle");
				yield return null;
			}
		}
		animatorCamera.enabled = true;
		animatorPassive.speed = 1f;
		animatorActive.speed = 1f;
		SoundManager.playSound("marcha_nupcial");

		Logros.Unlock(Logros.LogroID.ACH_BODA);
		
		Invoke("finalizarEscena", 30f);
	}
}
