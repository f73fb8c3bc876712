/*
 * Runs a posing spot. Clicking it offers one pose action, which queues an OA_Pose order for
 * player[0] on this object. Each MyUpdate counts friends and players in the PS_Pose state and
 * caches that count. It also turns the camera-flash effect, its animator state and the photocall
 * sound on or off to match. When player[0] is one of the posers, the flash speed follows the
 * channel's subscriber total. Separate public calls fire the linked security guard's stop and pass
 * triggers and show the popup for a full spot.
 */
using System.Collections.Generic;
using UnityEngine;

public class TPoseFor : TActionObject
{
	/// <summary>
	/// Menu buffer that is cleared and refilled on each click rather than reallocated.
	/// </summary>
	private List<UICircularMenu.MenuData> items;

	[Header("TPoseForCameras")]
	public GameObject goFXCameraFlash;

	public Animator animatorCameraFlash;

	public PlayerStateManager associatedSecurity;

	public Collider theCollider;

	public PlayerSoundManager sound;

	/// <summary>
	/// Set to true by TriggerSecurityPass; nothing in this class clears it.
	/// </summary>
	public bool userPosed;

	/// <summary>
	/// Number of posers counted by the last MyUpdate that ran outside loading. It keeps its old
	/// value while Game.instance is null or loading.
	/// </summary>
	private int countPosing;

	public override void Start()
	{
		base.Start();
		this.hasUpdate = true;
		this.items = new List<UICircularMenu.MenuData>();
		// Attaches the alert-sign prop at trStart with an identity local transform, when the
		// factory supplies one.
		GameObject factoryItem = Game.instance.itemsAssigner.GetFactoryItem("player_alert_sign");
		if ((bool)factoryItem)
		{
			factoryItem.SetActive(true);
			factoryItem.transform.SetParent(this.trStart, false);
			factoryItem.transform.localPosition = Vector3.zero;
			factoryItem.transform.localRotation = Quaternion.identity;
			factoryItem.transform.localScale = Vector3.one;
		}
	}

	public override void ClickedObject(Vector3 world)
	{
		if (Engine.Get().IsSelectedYoutuberInteractable())
		{
			base.ClickedObject(world);
			this.items.Clear();
			this.items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_pose_photocall"), 0));
			UISpawner.CreateMenu(world, this.items.ToArray(), OnActionClicked, this, null, null, false);
		}
	}

	private void OnActionClicked(int index)
	{
		NotClickedObject();
		switch (index)
		{
		case 0:
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Pose, Game.instance.player[0], this));
			break;
		}
	}

	public override void MyUpdate()
	{
		base.MyUpdate();
		// Counting is skipped entirely while the game is missing or loading, so the flash state
		// freezes too.
		if (!(Game.instance == null) && !Game.instance.loading)
		{
			bool anyPosing = false;
			bool playerPosing = Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Pose;
			int posingCount = 0;
			for (int i = 0; i < Game.instance.friends.Count; i++)
			{
				if (Game.instance.friends[i] == null)
				{
					continue;
				}
				if (Game.instance.friends[i].currentStateEnum == EPlayerStates.PS_Pose)
				{
					anyPosing = true;
					posingCount++;
				}
			}
			for (int j = 0; j < Game.instance.player.Length; j++)
			{
				if (Game.instance.player[j] == null)
				{
					continue;
				}
				if (Game.instance.player[j].currentStateEnum == EPlayerStates.PS_Pose)
				{
					anyPosing = true;
					posingCount++;
				}
			}
			// Friends and the player array are summed separately, so the cached count covers both
			// lists.
			countPosing = posingCount;
			if (anyPosing)
			{
				if (goFXCameraFlash != null && !goFXCameraFlash.activeSelf)
				{
					goFXCameraFlash.SetActive(true);
				}
				// The effect can be activated even without an animator; only the state and sound
				// handling needs it.
				if (animatorCameraFlash == null)
				{
					return;
				}
				AnimatorStateInfo currentAnimatorStateInfo = animatorCameraFlash.GetCurrentAnimatorStateInfo(0);
				if (playerPosing)
				{
					int subscribers = (int)ChannelDAO.total_subscribers;
					string flashState = string.Empty;
					// Subscriber tiers: under 10,000 gives slow, under 100,000 gives med, and
					// anything higher gives high. For example, 50,000 subscribers plays med.
					flashState = ((subscribers >= 10000) ? ((subscribers >= 100000) ? ((subscribers >= 1000000) ? "high" : "high") : "med") : "slow");
					// The state and sound restart only when the animator is not already in that
					// state, so repeated updates don't retrigger the flash every frame.
					if (!currentAnimatorStateInfo.IsName(flashState))
					{
						animatorCameraFlash.Play(flashState);
						if (sound != null)
						{
							sound.stopSound("photocall");
						}
						if (sound != null)
						{
							sound.playSound("photocall");
						}
					}
				}
				else
				{
					// When only others are posing, the flash always runs at the med tier.
					string name = "med";
					if (!currentAnimatorStateInfo.IsName(name))
					{
						animatorCameraFlash.Play(name);
						if (sound != null)
						{
							sound.stopSound("photocall");
						}
						if (sound != null)
						{
							sound.playSound("photocall");
						}
					}
				}
			}
			else
			{
				// Returns when the effect is already hidden or unassigned, so the sound is stopped
				// only on the transition to nobody posing.
				if (!(goFXCameraFlash != null) || !goFXCameraFlash.activeSelf)
				{
					return;
				}
				goFXCameraFlash.SetActive(false);
				if (sound != null)
				{
					sound.stopSound("photocall");
				}
				if (sound != null)
				{
					sound.stopSound("photocall");
				}
			}
		}
	}

	public int GetCurrentPosingCount()
	{
		return countPosing;
	}

	public void TriggerSecurityStop()
	{
		if (!(associatedSecurity == null))
		{
			associatedSecurity.AnimatorSetTrigger("security_stop");
		}
	}

	public void TriggerSecurityPass()
	{
		if (!(associatedSecurity == null))
		{
			userPosed = true;
			// A pass also disables theCollider, but only when a guard is assigned.
			theCollider.enabled = false;
			associatedSecurity.AnimatorSetTrigger("security_pass");
		}
	}

	public void MakeSecurityTellWait()
	{
		TriggerSecurityStop();
		UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_pose_full_title"), LocaleManager.getLiteral("_pose_full_message"), AssetsLoader.Instance.GetImage("Store/Other/segurata_face").sprite);
	}
}
