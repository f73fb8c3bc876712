/*
 * Shows the player's queued orders as a stack of UI boxes and keeps the player's action queue in
 * the same order as the boxes. Player events for queued, ended and cancelled orders feed two
 * queues. The cStep coroutine drains those queues one step at a time, and only while no box is
 * animating. For each order it fills a free box with an icon and plays its in or out animation.
 * Every LateUpdate rebuilds the sorted list of shown boxes and moves them to fixed Y slots. When
 * nextFrameConnectToPlayer is set, as the pause and resume handlers do, ConnectToPlayer rewrites
 * the player's actionQueue in on-screen order. Nothing appears until SelectNewPlayer has run,
 * because it sets the initialized flag that cStep waits on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameActions : MonoBehaviour
{

	/// <summary>
	/// Sprite cache shared by every instance; the atlas is loaded once in Awake and cStep searches
	/// it by sprite name.
	/// </summary>
	private static List<Sprite> actionIcons = null;
	/// <summary>
	/// Pool of boxes, each showing one order; SelectNewPlayer drops entries that have become null.
	/// </summary>
	public List<UIGameBoxAction> boxAction;

	/// <summary>
	/// Rebuilt each LateUpdate: active boxes whose order is active, sorted by Y, followed by active
	/// boxes whose order is inactive, sorted the same way.
	/// </summary>
	private List<UIGameBoxAction> boxVisibles;

	/// <summary>
	/// Snapshot of the box order at the last reorder; ConnectToPlayer compares its first index with
	/// the current first box to tell whether the top changed.
	/// </summary>
	private List<UIGameBoxAction> boxVisiblesLastFrame;



	/// <summary>
	/// Slot i of the sorted list is placed at desiredYs[i], so the first box sits at -224 and the
	/// fourth at 0; new boxes appear at the last entry.
	/// </summary>
	private float[] desiredYs = new float[]
	{
		-224f,
		-151,
		-75f,
		0f
	};

	private const float BOX_HEIGHT = 120f;

	/// <summary>
	/// Gates cStep; it is false while SelectNewPlayer rebuilds the boxes.
	/// </summary>
	private bool initialized;

	private PlayerStateManager activePlayer;

	/// <summary>
	/// Order ids waiting to be hidden; cStep handles one per pass and will not show a queued order
	/// whose id is listed here.
	/// </summary>
	private Queue<int> indextoCancel = new Queue<int>();

	/// <summary>
	/// Consumed once by LateUpdate, which then calls ConnectToPlayer.
	/// </summary>
	public bool nextFrameConnectToPlayer;

	/// <summary>
	/// When set, ConnectToPlayer uses this box instead of the one found dragging this frame, and
	/// then clears it.
	/// </summary>
	public UIGameBoxAction boxDraggedNextFrame;

	/// <summary>
	/// Orders waiting for a free box; OnOrderQueued fills it and cStep takes one per pass.
	/// </summary>
	private Queue<OrderQueue> orderToEnqueue = new Queue<OrderQueue>();

	

	/// <summary>
	/// Every pool box starts hidden and gets a back-reference; the static event subscriptions made
	/// here are removed again in OnDestroy.
	/// </summary>
	private void Awake()
	{
		foreach (var item in boxAction)
		{
			item.actionsReference = this;
			item.gameObject.SetActive(false);
		}
		boxVisiblesLastFrame = new List<UIGameBoxAction>();
		boxVisibles = new List<UIGameBoxAction>();

		TutorialManager.OnTutorialLoaded += OnTutorialReady;
		TutorialManager.OnTutorialChange += OnTutorialChange;

		Game.eventLoadingCompleted += Game_eventLoadingCompleted;
		initialized = false;
		// The static cache survives across instances, so the atlas is loaded only by the first
		// Awake.
		if (actionIcons == null)
		{
			Sprite[] array = Resources.LoadAll<Sprite>("Interactions/interactions_atlas");
			actionIcons = new List<Sprite>(array);
		}
	}

    private void OnDestroy()
    {
        if (activePlayer != null)
        {
            activePlayer.event_OrdererQueued -= OnOrderQueued;
            activePlayer.event_OrdererEnded -= OnOrderEnded;
            activePlayer.event_OrderCancelled -= OnOrderCancelled;
            activePlayer.event_OrderPaused -= OnOrderPaused;
            activePlayer.event_OrderResumed -= OnOrderResumed;
        }

        TutorialManager.OnTutorialLoaded -= OnTutorialReady;
        TutorialManager.OnTutorialChange -= OnTutorialChange;

        Game.eventLoadingCompleted -= Game_eventLoadingCompleted;
    }

    /// <summary>
    /// The two listed scenes get no rebinding; an inactive object is also skipped because Unity
    /// cannot start the coroutine on it.
    /// </summary>
    private void Game_eventLoadingCompleted()
	{

		if (Loader.ActualScene == Loader.Escenario.Boda || Loader.ActualScene == Loader.Escenario.Premis)
		{
			return;
		}
		if (gameObject != null && gameObject.activeInHierarchy)
		{
			SelectNewPlayer();
		}
	}

	/// <summary>
	/// Rebinds the player events, resets every box, and replays the current order and then the
	/// queued orders through OnOrderQueued so their boxes are rebuilt; it then restarts cStep and,
	/// in the house, may add a video order.
	/// </summary>
	public void SelectNewPlayer()
	{
        if (activePlayer != null)
        {
            //remover eventhanlder de player anterior
            activePlayer.event_OrdererQueued -= OnOrderQueued;
            activePlayer.event_OrdererEnded -= OnOrderEnded;
            activePlayer.event_OrderCancelled -= OnOrderCancelled;
            activePlayer.event_OrderPaused -= OnOrderPaused;
            activePlayer.event_OrderResumed -= OnOrderResumed;
        }

        // Always takes the first player, even when it is the same one just unbound.
        activePlayer = Game.instance.player[0];

        if (activePlayer != null)
        {
            //poner eventhandler a nuevo player
            activePlayer.event_OrdererQueued += OnOrderQueued;
            activePlayer.event_OrdererEnded += OnOrderEnded;
            activePlayer.event_OrderCancelled += OnOrderCancelled;
            activePlayer.event_OrderPaused += OnOrderPaused;
            activePlayer.event_OrderResumed += OnOrderResumed;
        }
		

		

		// StartCoroutine runs cStep up to its first yield right away; with this flag false it
		// waits until the end of this method.
		initialized = false;

		// Remove destroyed UIGameBoxActions from boxActions collection
		List<UIGameBoxAction> aliveBoxActions = new List<UIGameBoxAction>();
		foreach (UIGameBoxAction boxAction in this.boxAction)
		{
			if (boxAction != null)
			{
				boxAction.Disable(); // Because is a faster method to force TWEEN to end animations (some hack with OnWidthFinish or something but works)
				aliveBoxActions.Add(boxAction);
			}
		}
		this.boxAction = aliveBoxActions;

		//Re enqueue last actions
		if (activePlayer != null)
        {
			// The order in progress is replayed first, so its box is the first to be shown.
			if (activePlayer.currentOrderQueue != null)
				OnOrderQueued(activePlayer.currentOrderQueue);
        }

        //Re enqueue last actions
        for (int i = 0, len = activePlayer != null ? activePlayer.actionQueue.Count : 0; i < len; i++)
        {
            OnOrderQueued(activePlayer.actionQueue[i]);
        }


		// Stops any earlier cStep so only one coroutine drains the queues.
		this.StopAllCoroutines();
		this.StartCoroutine(cStep());

		// If this youtuber's working video cannot take a new video, an inactive OA_CreateVideo is
		// added unless one is already queued. Otherwise a blocked pending video adds
		// OA_CreateVideo for this youtuber, or OA_WaitVideo with the other youtuber's id when that
		// video is not automatic.
		if (ChannelDAO.getChannel() != null && Loader.IsInHouse())
		{
			VideoMaker videoMaker = Engine.Get().GetMyYoutuberWorkingVideo();
			VideoMaker pendingMaker = Engine.Get().pendingWorkingVideoMaker;

			if (videoMaker != null && videoMaker.data.Id_youtuber == Engine.Get().youtuber.GetID() && !VideoMaker.CanCreateNewVideo(videoMaker.status) && !activePlayer.IsOrderEnqueued(EOrderActions.OA_CreateVideo))
			{
				OrderQueue order = new OrderQueue(EOrderActions.OA_CreateVideo, activePlayer);
				// An inactive order's box is listed after the active ones in LateUpdate.
				order.isActive = false;
				activePlayer.EnqueueAction(order);
			}
			else if (pendingMaker != null && !VideoMaker.CanCreateNewVideo(pendingMaker.status))
			{
				if (pendingMaker.data.Id_youtuber == Engine.Get().youtuber.GetID() && !activePlayer.IsOrderEnqueued(EOrderActions.OA_CreateVideo))
				{
					OrderQueue order = new OrderQueue(EOrderActions.OA_CreateVideo, activePlayer);
					order.isActive = false;
					activePlayer.EnqueueAction(order);
				}
				else if (pendingMaker.data.Automatic == 0L && pendingMaker.data.Id_youtuber != Engine.Get().youtuber.GetID())
				{
					Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_WaitVideo, Game.instance.player[0], (int)pendingMaker.data.Id_youtuber));
				}
			}
		}


		initialized = true;
	}

	/// <summary>
	/// Counts the boxes found in the last LateUpdate, not the player's queue.
	/// </summary>
	public int GetNumOrdersInQueue()
	{
		return boxVisibles.Count;
	}

	void OnTutorialReady()
	{
		if (!Engine.Get().tutorial.IsCompleted<TutorialStateVideo>())
		{
		}
	}

	void OnTutorialChange(TutorialState.EObjective objCompleted)
	{
		if (!Engine.Get().tutorial.IsCompleted<TutorialStateVideo>() && objCompleted == TutorialState.EObjective.EscogeJuego)
		{
		}
	}

	
	

	/// <summary>
	/// An ended order is treated as a cancellation of its id.
	/// </summary>
	void OnOrderEnded(OrderQueue order)
	{
		OnOrderCancelled(order.id);
	}

	/// <summary>
	/// A repeated id is ignored. A pending order with this id is dropped so it never gets a box,
	/// and an already shown box is animated out by cStep.
	/// </summary>
	void OnOrderCancelled(int index)
	{
		if (indextoCancel.Contains(index))
		{
			return;
		}
		indextoCancel.Enqueue(index);

		var orderList = new List<OrderQueue>(orderToEnqueue.ToArray());

		orderList.RemoveAll(o => o.id == index);
		orderToEnqueue = new Queue<OrderQueue>(orderList.ToArray());
		
	}

    void OnOrderPaused()
    {
        nextFrameConnectToPlayer = true;
    }

	void OnOrderResumed()
	{
        nextFrameConnectToPlayer = true;
	}

	/// <summary>
	/// OA_WalkTo orders never get a box, and an order already waiting is not added twice.
	/// </summary>
	void OnOrderQueued(OrderQueue newOrderEnqueued)
	{
		if (orderToEnqueue.Contains(newOrderEnqueued) || newOrderEnqueued.order == EOrderActions.OA_WalkTo)
		{
			return;
		}
		orderToEnqueue.Enqueue(newOrderEnqueued);

	}
	/// <summary>
	/// Each pass waits for initialization, then for every box to stop animating and moving, then
	/// one more frame. It then shows at most one order and hides at most one cancelled box. For
	/// example, three queued orders appear over at least three passes, each after the previous box
	/// has finished animating in.
	/// </summary>
	IEnumerator cStep()
	{
		while (true)
		{
			
			while (!initialized)
			{
				yield return null;
			}


			if (boxAction != null)
			{
				while (boxAction.Find(b => b.isAnimatingIn || b.isAnimatingOut || b.isMoving) != null)
				{
					yield return null;
				}

				yield return null;


				// A free box is one that is inactive and not animating.
				UIGameBoxAction boxDisabled = boxAction.Find(b => !b.isAnimatingIn && !b.gameObject.activeSelf && !b.isAnimatingOut);
                
				if (boxDisabled != null && orderToEnqueue != null && orderToEnqueue.Count > 0)
				{

					OrderQueue orderQueue = orderToEnqueue.Peek();
					if (orderQueue != null)
					{
						// A head order whose id is pending cancellation is left in place for this
						// pass.
						if (!indextoCancel.Contains(orderQueue.id))
						{
							orderQueue = orderToEnqueue.Dequeue();




							// The icon name defaults to the enum name; study jobs use the job
							// literal. The aliases below map variants to shared icons, so any name
							// starting with OA_PlayMusic uses OA_PlayMusic.
							string sprite_name = orderQueue.order.ToString();
							if (orderQueue.jobData != null && orderQueue.jobData.work != null)
							{
								if (orderQueue.order == EOrderActions.OA_Job && orderQueue.jobData.work.literal == "OA_Study")
								{
									sprite_name = orderQueue.jobData.work.literal;
								}
							    string work = LocaleManager.getLiteral(orderQueue.jobData.work.literal);
                                int pos = work.IndexOf(" ");
                                if (pos >= 0) work = work.Substring(0, pos);
                            }

                            if (orderQueue.order == EOrderActions.OA_GoParty || orderQueue.order == EOrderActions.OA_PartyInvite)
                            {
                                DAO.Event party = Game.instance.GetEngine().youtuber.GetFutureParty();
                                if (party != null)
                                {
                                    DAO.Event_data partyData = EventDAO.GetEventData((int)party.Id_event);
                                    if (partyData != null)
                                    {
                                        EventDAO.EType type = ((EventDAO.EType)partyData.Type);
                                    }
                                }
                            }

                            if (sprite_name == "OA_DanceFloor") {
                                 sprite_name = "OA_Dance";
                            }
                            else if (sprite_name == "OA_VideoOutside") {
                                sprite_name = "OA_CreateVideo";
                            }
                            else if (sprite_name.StartsWith("OA_HouseCocina")) {
                                sprite_name = "OA_HouseCocina";
                            }
                            else if (sprite_name.StartsWith("OA_PlayMusic")) {
                                sprite_name = "OA_PlayMusic";
                            }
	

							// If no sprite of that name exists, the icon is cleared rather than
							// keeping the previous order's sprite.
							Sprite spriteNew = actionIcons.Find(s => s.name == sprite_name);

							if (spriteNew != null)
							{
								boxDisabled.icon.sprite = spriteNew;
							}
							else
							{
								boxDisabled.icon.sprite = null;
							}

							boxDisabled.index = orderQueue.id;
							boxDisabled.AssignOrder();
							boxDisabled.readyToAppear = true;
							boxDisabled.isAnimatingIn = true;
							// A new box starts at the top slot (Y 0), and LateUpdate later moves
							// it to its sorted slot.
							boxDisabled.gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, desiredYs[desiredYs.Length - 1], 0);
							boxDisabled.gameObject.SetActive(true);
							if (boxDisabled.animBox != null)
							{
								// A reused box is reset to the start of its hidden state before
								// "in" fires, so a stale "out" trigger cannot play.
								boxDisabled.animBox.ResetTrigger("out");
								boxDisabled.animBox.Play("hidden", 0, 0);
								boxDisabled.animBox.SetTrigger("in");
							}
						}
					}

				}
			}

			// One id is handled per pass, and it is consumed whether or not an active box matched
			// it.
			if (indextoCancel.Count > 0)
			{
				int index = indextoCancel.Dequeue();
				UIGameBoxAction boxAction = this.boxAction.Find(b => b.index == index);
				if (boxAction != null && boxAction.gameObject.activeSelf)
				{
                    if (boxAction.animBox != null)
					{
						boxAction.animBox.ResetTrigger("in");
						boxAction.animBox.SetTrigger("out");
                        
                        boxAction.currentEffectGo.SetActive(false);
					}

					boxAction.readyToAppear = false;
					boxAction.e_order = EOrderActions.OA_None;
				}


			}
			yield return null;
		}
	}

	/// <summary>
	/// The snapshot is replaced only when the count changes, so a pure reorder keeps the old one
	/// until ConnectToPlayer updates it.
	/// </summary>
	void UpdateLastBoxIfNecessary()
	{
		if (boxVisibles.Count != boxVisiblesLastFrame.Count)
		{
			boxVisiblesLastFrame.Clear();
			boxVisiblesLastFrame.AddRange(boxVisibles);
		}
	}

	/// <summary>
	/// Layout is skipped entirely while the game is loading.
	/// </summary>
	private void LateUpdate()
	{
		
        if (Game.instance.loading)
        {
            return;
        }

		boxVisibles.Clear();
		
		boxVisibles.AddRange(boxAction.FindAll(b =>
			b.gameObject.activeSelf
			&& b.theOrder != null && b.theOrder.isActive
		));
		// Sorts by ascending Y, so a box at -151 comes before one at 0 and takes slot 0.
		boxVisibles.Sort((y, x) =>
		{
			return y.rectTransform.anchoredPosition3D.y.CompareTo(x.rectTransform.anchoredPosition3D.y);
		});
		//Si quieres hacer las barras grises pasarlas a la parte de abajo:

		
			List<UIGameBoxAction> disabledBoxes =
					boxAction.FindAll(b =>
						b.gameObject.activeSelf
						&& b.theOrder != null
						&& !b.theOrder.isActive
					);
		
			
			disabledBoxes.Sort((y, x) => {
				return y.rectTransform.anchoredPosition3D.y.CompareTo(x.rectTransform.anchoredPosition3D.y);
			});
			
			boxVisibles.AddRange(disabledBoxes);

		

		UIGameBoxAction boxDraggedThisFrame = boxVisibles.Find(b => b.isBeingDragged);

		// While any box moves or animates, layout and the pending player sync wait, so slots are
		// not reassigned mid-animation.
		var findMoving = boxVisibles.Find(b => (b.isMoving || b.isAnimatingIn || b.isAnimatingOut) && b.gameObject.activeSelf);

		if (findMoving != null)
		{
			return;
		}



		// Only boxes that are not being dragged advance the slot index, so a dragged box takes no
		// slot.
		int index = 0;

		for (int i = 0; i < boxVisibles.Count; i++)
		{
			
			if (boxVisibles[i].isBeingDragged)
			{ //Fixing box while it's being dragged
				boxVisibles[i].transform.localScale = Vector3.Lerp(boxVisibles[i].transform.localScale, Vector3.one * 1.0f, Time.deltaTime * 20f);
			}
			else
			{
                // The top box eases toward scale 1.1 and the others toward 1; the factor
                // deltaTime*20 converges within a few frames.
                if (i == 0) {
                    boxVisibles[i].transform.localScale = Vector3.Lerp(boxVisibles[i].transform.localScale, Vector3.one * 1.1f, Time.deltaTime * 20f);
                }
                else {
                    boxVisibles[i].transform.localScale = Vector3.Lerp(boxVisibles[i].transform.localScale, Vector3.one * 1f, Time.deltaTime * 20f);
                }

                float offset = 0;

				float bump = 0;


				// While dragging, boxes below the dragged one drop by 70 and the rest rise by 10.
				// For example, with the dragged box at -100, a box at -75 in slot 1 targets
				// -151+10 = -141.
				if (boxDraggedThisFrame != null)
				{
					if (boxDraggedThisFrame.rectTransform.anchoredPosition3D.y > boxVisibles[i].rectTransform.anchoredPosition3D.y)
					{
						offset = -70;

					}
					else if (boxDraggedThisFrame.rectTransform.anchoredPosition3D.y <= boxVisibles[i].rectTransform.anchoredPosition3D.y)
					{
						bump = 10;
					}

				}


				boxVisibles[i].SetWantedY(desiredYs[index] + offset + bump, index);
				
				index++;
			}
		}
		
		// ConnectToPlayer receives the box being dragged this frame, which may be null.
		if (nextFrameConnectToPlayer)
		{
			nextFrameConnectToPlayer = false;
			ConnectToPlayer(boxDraggedThisFrame);
		}

		UpdateLastBoxIfNecessary();

		// The gamepad panel is ended when no boxes remain and reset when its selected item has
		// been hidden.
		if (GamepadGUIController.instance.IsPanelActive(this.gameObject)) {
			if (boxVisibles.Count == 0) {
				GamepadGUIController.instance.EndPanel(this.gameObject);
			}
			else if ( !GamepadGUIController.instance.GetSelectedItem().gameObject.activeSelf) {
				GamepadGUIController.instance.ResetPanel();
			}
		}
	}

	public int GetVisibleCount()
	{
		return boxVisibles.Count;
	}

	/// <summary>
	/// Every branch runs ReDoQueue with the same arguments. When the top box changed while a box
	/// was being dragged, it also resets the player's current order, current action and youtuber
	/// actions to none or idle. The box order is then saved as the new snapshot.
	/// </summary>
	public void ConnectToPlayer(UIGameBoxAction boxDragged)
	{
		// This refers to boxVisibles itself; the snapshot at the end copies it.
		List<UIGameBoxAction> newQueue = boxVisibles;

		if (newQueue.Count == 0)
		{
			return;
		}

		Debug.Log("Connect to player");

		List<OrderQueue> newOrderQueue = new List<OrderQueue>();
		List<OrderQueue> currentQueue = activePlayer.actionQueue;
		
		if(boxDraggedNextFrame != null)
		{
			boxDragged = boxDraggedNextFrame;
		}

		// The top counts as changed when there is no snapshot or its first index differs from the
		// current first box.
		if (boxVisiblesLastFrame.Count == 0 || newQueue[0].index != boxVisiblesLastFrame[0].index)
		{
            // TOP CHANGED
			if (boxDragged != null)
			{
				Debug.Log("Top changed");
				if (boxDragged.index == newQueue[0].index)
				{
					if (boxDragged.theOrder.order == EOrderActions.OA_CreateVideo
						|| boxDragged.theOrder.order == EOrderActions.OA_WaitVideo
						|| boxDragged.theOrder.order == EOrderActions.OA_Course)
					{
						ReDoQueue(newQueue, newOrderQueue, currentQueue);

						activePlayer.currentOrder = EOrderActions.OA_None;
						activePlayer.currentAction = EPlayerActions.PA_None;
						activePlayer.youtuber.action = YoutuberController.YoutuberAction.Idle;
						activePlayer.youtuber.nextAction = YoutuberController.YoutuberAction.Idle;
					}
					else
					{
						ReDoQueue(newQueue, newOrderQueue, currentQueue);

						activePlayer.currentOrder = EOrderActions.OA_None;
						activePlayer.currentAction = EPlayerActions.PA_None;
						activePlayer.youtuber.action = YoutuberController.YoutuberAction.Idle;
						activePlayer.youtuber.nextAction = YoutuberController.YoutuberAction.Idle;
					}
				}
				else if (boxDragged.index != newQueue[0].index)
				{
					if (boxDragged.theOrder != null && (boxDragged.theOrder.order == EOrderActions.OA_CreateVideo
						|| boxDragged.theOrder.order == EOrderActions.OA_WaitVideo
						|| boxDragged.theOrder.order == EOrderActions.OA_Course))
					{
						ReDoQueue(newQueue, newOrderQueue, currentQueue);

						activePlayer.currentOrder = EOrderActions.OA_None;
						activePlayer.currentAction = EPlayerActions.PA_None;
						activePlayer.youtuber.action = YoutuberController.YoutuberAction.Idle;
						activePlayer.youtuber.nextAction = YoutuberController.YoutuberAction.Idle;
					}
					else
					{
						ReDoQueue(newQueue, newOrderQueue, currentQueue);

						activePlayer.currentOrder = EOrderActions.OA_None;
						activePlayer.currentAction = EPlayerActions.PA_None;
						activePlayer.youtuber.action = YoutuberController.YoutuberAction.Idle;
						activePlayer.youtuber.nextAction = YoutuberController.YoutuberAction.Idle;
					}

				}
			}
			else
			{
				ReDoQueue(newQueue, newOrderQueue, currentQueue);
			}
		}
		else
		{
            // TOP SAME
            ReDoQueue(newQueue, newOrderQueue, currentQueue);
        }
			
		boxDraggedNextFrame = null;
		
		boxVisiblesLastFrame.Clear();
		boxVisiblesLastFrame.AddRange(newQueue);

	}

	/// <summary>
	/// Orders whose id matches a box come first, in box order, followed by the remaining orders in
	/// their old order. For example, queue [A1, B2, C3] with boxes [3, 1] becomes [C3, A1, B2].
	/// </summary>
	void ReDoQueue(List<UIGameBoxAction> newQueue, List<OrderQueue> newOrderQueue, List<OrderQueue> currentQueue, OrderQueue ignore = null)
	{
		for (int i = 0; i < newQueue.Count; i++)
		{
			if (currentQueue == null)
			{
				continue;
			}
			// Boxes are matched to orders by id; a box whose id is not in the queue adds nothing.
			OrderQueue orderNewQueue = currentQueue.Find(q => q != null && q.id == newQueue[i].index);

			if (ignore != null && orderNewQueue.id == ignore.id)
			{
				continue;
			}
			if (orderNewQueue != null)
			{
				newOrderQueue.Add(orderNewQueue);
			}
		}
		// Orders that have no visible box (walk orders or orders not yet shown) keep their place
		// after the boxed ones.
		if (currentQueue != null)
		{
			foreach (OrderQueue q in currentQueue)
			{
				if (q != null && !newOrderQueue.Contains(q) && (ignore == null || q.id != ignore.id))
				{
					newOrderQueue.Add(q);
				}
			}
		}
		// The queue is replaced even when newQueue yields no matches, leaving the player with only
		// the orders that have no box.
		activePlayer.actionQueue = newOrderQueue;
	}

	/// <summary>
	/// Forwards the flag to every box in the pool, whether it is shown or not.
	/// </summary>
	public void EnableFX(bool b)
	{
		foreach (var item in boxAction)
		{
			item.activeFX(b);
		}
	}
}
