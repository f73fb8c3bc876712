/*
 * Shows a floating relationship box above the local player while they talk to a friend in person
 * or chat with one at the computer, and hides it otherwise. Update calls CheckData every frame.
 * CheckData picks the friend, fills the level bar and percent text, plays a trend arrow through
 * startAnimArrows, swaps the relation icon and keeps the box placed near the player's head. A
 * two-second Dismiss timer, restarted on every frame of an interaction, keeps the box up briefly
 * after the interaction ends. EnableCosmetic and DisableCosmetic toggle only the content and
 * detail children, not this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;
using System;

public class UIBoxRelacioStatus : MonoBehaviour {
	YoutuberController youtuber;
	Friend_data friendInteracting;
	public Image bar;
	public Text nameText;

	public Text hoverText;
	/// <summary>
	/// Last percent string written to hoverText, so the text is only reassigned when the shown
	/// value changes.
	/// </summary>
	string hoverTextLevel_previous = string.Empty;
	public GameObject[] iconsRelacions;
	public HoverRelations hoverRelations;
	/// <summary>
	/// Icon slot currently shown; -1 means none, which forces the first friend seen to rebuild the
	/// icons.
	/// </summary>
	int previousRelation_IconIndex = -1;
	/// <summary>
	/// Last screen point of the box anchor; the box is only moved when this changes.
	/// </summary>
	Vector3 boxScreenPositioner_Previous = Vector3.zero;

	public GameObject content;
	public GameObject detail;

	void Start() {
		if (hoverText != null) {
			hoverText.text = string.Empty;
		}
		hoverTextLevel_previous = string.Empty;
		previousRelation_IconIndex = -1;
		boxScreenPositioner_Previous = Vector3.zero;
	}

	void Update() {
		CheckData();
	}

	public Animator animatorArrow;
	/// <summary>
	/// True while a Dismiss call is scheduled; while it stays true, CheckData does not hide the box
	/// at the top of a frame.
	/// </summary>
	bool isDissmissing = false;
	bool isArrowStarted = false;
	int arrowLastVal = 0;
	/// <summary>
	/// Friend level seen on the previous update; 0 means no baseline, so no arrow is played for
	/// that reading.
	/// </summary>
	float lastRelationValue = 0;
	float LastChangeTime = 0;
	bool isArrowPositive = true;
	/// <summary>
	/// Chooses an arrow animation from the size and sign of a level change. Example: a delta of
	/// 0.02 is not below 0.01 but is below 0.03, so it is tier 2 and AvatarSlideArrowUp2 plays; a
	/// delta of exactly 0 plays the idle state instead.
	/// </summary>
	void startAnimArrows(float relDelta) {
		int arrowTier = 0;
		if (Mathf.Abs(relDelta) < 0.01f) {
			arrowTier = 1;
		}
		else if (Mathf.Abs(relDelta) < 0.03f) {
			arrowTier = 2;
		}
		else {
			arrowTier = 3;
		}
		bool isPositive = relDelta >= 0f ? true : false;

		// Within one second of the last change nothing new starts unless no tier has been played
		// yet, which keeps the arrow from flickering between tiers.
		if (LastChangeTime + 1f >= Time.timeSinceLevelLoad && arrowLastVal != 0) {
			return;
		}
		// Skips replaying the state already shown, since Play with time 0 would restart it from
		// the beginning.
		if (isArrowStarted && isArrowPositive == isPositive && arrowLastVal == arrowTier) {

			return;
		}

		string value = "AvatarSlideArrow" + (isPositive ? "Up" : "Down") + arrowTier;
		if(relDelta == 0) {
			value = "AvatarSlideArrowIdle";
		}
		animatorArrow.Play(value, 0, 0f);
		isArrowStarted = true;
		isArrowPositive = isPositive;
		arrowLastVal = arrowTier;
		LastChangeTime = Time.timeSinceLevelLoad;
	}
	public void CheckData() {
		// Nothing is shown while loading or when there is no first player.
		if (Game.instance.loading || Game.instance.player == null || Game.instance.player[0] == null) {
			DisableCosmetic();
			return;
		}
		// Hidden when the player is on a different floor from the one being viewed.
		if (Game.instance.currentActiveFloor != Game.instance.player[0].currentFloor) {
			DisableCosmetic();
			return;
		}
		youtuber = Game.instance.player[0].youtuber;

		bool cameraIsFirst = Game.instance != null && Game.instance.cameras != null && Game.instance.cameras.GetActiveCamera() == Game.instance.cameras.mainCamera;
		// Away from the main camera the timer flag is dropped, so the check below hides the box in
		// this same frame.
		if (!cameraIsFirst) {
			isDissmissing = false;
		}

		// No pending timer means no interaction kept the box alive in the last two seconds, so the
		// visuals are hidden; an active interaction below turns them back on in the same frame.
		if (!isDissmissing) {
			DisableCosmetic();
		}

		if (youtuber == null || Game.instance.player[0].GetBipedbones() == null) {
			return;
		}
		if (cameraIsFirst) {

			if (Game.instance.player[0].currentState != null) {
				if(Game.instance.player[0].currentState is BasePlayerInteractionState || (Game.instance.player[0].currentState is PlayerComputerUseState && youtuber.action == YoutuberController.YoutuberAction.ChatingFriend)) { 

					if (Game.instance.player[0].currentState is BasePlayerInteractionState) {
						if (youtuber.currentFriendInteraction != null) {
							bool sentExpose = false;
							if(friendInteracting == null || friendInteracting != youtuber.currentFriendInteraction) {
								friendInteracting = youtuber.currentFriendInteraction;
								nameText.text = FriendData.GetName(friendInteracting);
							}
							//ESCONDEMOS LA BARRA SI ESTAMOS COMIENDO
							if (Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.targetPlayer.sellsStuff) {
								// Deactivating this object also stops its Update, and OnDisable
								// cancels any pending Dismiss.
								if (gameObject.activeSelf) {
									gameObject.SetActive(false);
								}
								return;
							}

							// Cancelling and clearing the flag on every frame the interaction
							// lasts keeps the box visible; a fresh Dismiss is scheduled at the end
							// of CheckData.
							CancelInvoke("Dismiss");
							isDissmissing = false;
							if (lastRelationValue != 0) {
								startAnimArrows(youtuber.currentFriendInteraction.Level - lastRelationValue);
							}

							//BAR
							if (bar != null && hoverText != null) {
								//Store previous value
								float previousValue = bar.fillAmount;
								// Fill is the level divided by the level needed next. Example:
								// level 45 of 60 gives 0.75 and the text 75%; the percent is
								// truncated, not rounded.
								bar.fillAmount = (float)youtuber.currentFriendInteraction.Level / (float)FriendData.GetNextLevel(youtuber.currentFriendInteraction);

								string newVal = (int)(((float)youtuber.currentFriendInteraction.Level / (float)FriendData.GetNextLevel(youtuber.currentFriendInteraction)) * 100f) + "%";
								if(hoverTextLevel_previous != newVal) {
									hoverText.text = newVal;
									hoverTextLevel_previous = newVal;
								}
							
									//Check if one of hearts is earned
									//hearts 10% 20% 30% 40% 50% 60% 70% 80% 90%
									//Int val that means divid parts with this value
									long offset = 10;
								// The step size comes from the balance table when it is set,
								// otherwise ten percent.
								if (DAOExcel.Game_balance.talk_percent_bar_value != null) {
									offset = (long)DAOExcel.Game_balance.talk_percent_bar_value.Value;
								}
										//Count Prev
										int countFillPrev = 0;
										// Counts how many thresholds (0, offset, 2×offset…
										// percent) the old fill has reached. Example with offset
										// 10: a fill of 0.25 reaches 0, 0.1 and 0.2, so the count
										// is 3; a new fill of 0.31 gives 4, the counts differ and
										// a step was crossed.
										for (int z = 0; z < 100; z+=(int)offset) {
											if(previousValue < z / 100f) {
												break;
											}
											countFillPrev++;
										}
										//count actual
										int countFillActual = 0;
										for (int z = 0; z < 100; z += (int)offset) {
											if (bar.fillAmount < z / 100f) {
												break;
											}
											countFillActual++;
										}
										//Check if one heartsw has been reached
										if (countFillPrev != countFillActual) {
											//Fill the heart
											sentExpose = true;
										}
											
									
							}
							// Stored after the arrow is played, so the next frame compares against
							// this level.
							lastRelationValue = youtuber.currentFriendInteraction.Level;
							EnableCosmetic();

							if (sentExpose) {
								List<Moral_system_actions_data> it = DAOExcel.Moral_system_actions_data.fillByType(MoralSystemDAO.Type.expose.ToString());
								Channel channel = ChannelDAO.getChannel();
								Debug.Log("enseñamos");
								// A crossed step only adds to the channel's moral score (talk
								// action, amount 1) when the channel exists and has subscribers.
								if (channel != null && channel.Subscribers>0) {
									ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.talk, 1);
									sentExpose = false;
								} 
							}
						}
					} else if (Game.instance.player[0].currentState is PlayerComputerUseState && youtuber.action == YoutuberController.YoutuberAction.ChatingFriend && youtuber.GetFriendChat() !=null
					&& Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_ChatWithFriend) {
						// Reached only with a chat friend and a chat-with-friend order. It fills
						// the bar the same way but checks no step thresholds and no moral score.
						if(friendInteracting == null || friendInteracting != youtuber.GetFriendChat()) {
							Debug.Log("BoxRelacio. 4");
							friendInteracting = youtuber.GetFriendChat();
							if (friendInteracting != null) { 
								nameText.text = FriendData.GetName(friendInteracting);
							}
						}

						CancelInvoke("Dismiss");
						isDissmissing = false;
						//BAR
						if (bar != null && hoverText != null) {
							bar.fillAmount = (float)youtuber.GetFriendChat().Level / (float)FriendData.GetNextLevel(youtuber.GetFriendChat());
							string newVal = (int)(((float)youtuber.GetFriendChat().Level / (float)FriendData.GetNextLevel(youtuber.GetFriendChat())) * 100f) + "%";
							if (hoverTextLevel_previous != newVal) {
								hoverText.text = newVal;
								hoverTextLevel_previous = newVal;
							}
						}
						EnableCosmetic();

						// Here the arrow is compared after the bar is updated, using the same
						// lastRelationValue baseline as the in-person branch.
						Friend_data newarrowRelationValue = youtuber.GetFriendChat();
						if (newarrowRelationValue != null) { 
							if (lastRelationValue != 0) {
								startAnimArrows(newarrowRelationValue.Level - lastRelationValue);
							}

							lastRelationValue = newarrowRelationValue.Level;
						}
					}

					//ICONO DEL TIPO RELACIO
					int newIconIndex = -1;
					if (iconsRelacions != null && friendInteracting != null) {
						// Relations past the end of the icon array are skipped, except married,
						// which is mapped to slot 6; that slot is only shown if the array has more
						// than six entries.
						if ((int)friendInteracting.Relation < iconsRelacions.Length || (int)friendInteracting.Relation == (int)FriendData.EFriendRelation.Married) {
							newIconIndex = (int)friendInteracting.Relation;
							if ((int)friendInteracting.Relation == (int)FriendData.EFriendRelation.Married) {
								newIconIndex = 6;
							}
							// Icons are only rebuilt on a change: all are hidden, then the one for
							// the new slot is shown.
							if (previousRelation_IconIndex != newIconIndex) {
								foreach (GameObject icon in iconsRelacions) {
									if (icon.activeSelf) {
										icon.SetActive(false);
									}
								}

								if (newIconIndex < iconsRelacions.Length && iconsRelacions[newIconIndex] != null) {
									iconsRelacions[newIconIndex].SetActive(true);
								}

								if (hoverRelations != null) {
									// The hover gets the raw relation value, not the remapped
									// slot.
									hoverRelations.relationYoutuber = (int)friendInteracting.Relation;
								}
								previousRelation_IconIndex = newIconIndex;
							}
							// Unlike the icons, the hover is activated on every frame of the
							// interaction.
							hoverRelations.ActiveHover();
							hoverRelations.gameObject.SetActive(true);
							
						}
					}
				}
			}
		}
		//Position
		Vector3 canvasPos = Vector3.zero;
		if (Game.instance.cameras != null && content.activeSelf) {
			// Projects a point 1.4 units above the player's biped bones through the main camera.
			canvasPos = Game.instance.cameras.mainCamera.WorldToScreenPoint(Game.instance.player[0].GetBipedbones().transform.position + Vector3.up * 1.4f);  
			if (canvasPos != boxScreenPositioner_Previous) {
				Vector3 worldPos;
				// Converts that screen point into the parent rect's plane through the UI camera,
				// then places the box in parent space 40 units to the right.
				RectTransformUtility.ScreenPointToWorldPointInRectangle(transform.parent as RectTransform, new Vector2(canvasPos.x,canvasPos.y),UISpawner.myCamera, out worldPos);
				(transform as RectTransform).anchoredPosition3D = transform.parent.InverseTransformPoint(worldPos) + Vector3.right * 40;
				boxScreenPositioner_Previous = canvasPos;
			}
		}

		// Arms the two-second timer; once Dismiss clears the flag and no interaction renews it,
		// the next frame hides the box.
		if (!isDissmissing) {
			isDissmissing = true;
			Invoke("Dismiss", 2);
		}
	}
	private void EnableCosmetic() {
		// Unity's implicit bool check skips unassigned or destroyed objects, and SetActive only
		// runs when the state actually changes.
		if (content && !content.activeSelf) {
			content.SetActive(true);
		}
		if (detail && !detail.activeSelf) {
			detail.SetActive(true);
		}
	}
	private void DisableCosmetic() {
		if (content && content.activeSelf) {
			content.SetActive(false);
		}
		if (detail && detail.activeSelf) {
			detail.SetActive(false);
		}
	}
	public void Dismiss() {
		isDissmissing = false;
	}
	void OnDisable() {
		CancelInvoke("Dismiss");
	}
}
