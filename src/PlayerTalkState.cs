/*
 * Runs one character's side of a talk interaction with another character. OnEnterState sets the
 * relation animator flag on both characters and, for a successful main-player talk, records event
 * scoring and starts a gift, a black-market offer or a black-market purchase check, depending on
 * the talk subject and the target's state. It also raises prepareToTalk, which OnUpdate consumes
 * once to play the reaction: a yacht invitation, or an NPC message with bubbles and animator
 * triggers. Every frame OnUpdate also turns the manager toward the target. IncreaseRelation scales
 * the relation gain by the talk adequation, and OnExitState may show a company representative's
 * comment.
 */
using UnityEngine;
using DAO;
using System;
using System.Collections.Generic;

public class PlayerTalkState : BasePlayerInteractionState
{
	public enum ETalkSubject
	{
		None = 0,
		Game = 1,
		Platform = 2,
		Channel = 3,
		GamePresentation = 4,
		BlackMarket = 5,
		BlackMarketConsole = 6,
		BlackMarketGame = 7,
		Multiplayer = 8,
		Song = 9,
		Instrument = 10,
		Duet = 11,
		FreeSong = 12,
		CocinandoCon = 13,
		FreeReceta = 14,
		GamingChannel = 15,
		MusicChannel = 16,
		CookingChannel = 17,
		FashionChannel = 18,
		Courses = 19,
		Fame = 20,
		Party = 21,
		People = 22,
		Dating = 23,
		Money = 24,
		Movies = 25,
		Arrou = 26,
		Yatch = 27,
	}

	/// <summary>
	/// Scratch values rebuilt every frame in OnUpdate to turn the manager toward the target.
	/// </summary>
	private Vector3 lookRotVector;

	private Quaternion quatrotationManager;

	/// <summary>
	/// Raised in OnEnterState and cleared at the end of the first OnUpdate that sees it, so the
	/// talk reaction plays once per entry into this state.
	/// </summary>
	private bool prepareToTalk = false;

	/// <summary>
	/// The trigger names set here are read by OnUpdate, which fires the active trigger on the
	/// manager and a passive one on the target.
	/// </summary>
	public PlayerTalkState(PlayerStateManager m) : base(m)
	{
		this.associatedState = EPlayerStates.PS_Talk;
		this.associatedAction = EPlayerActions.PA_Talk_Interaction;
		this.associateFriendAction = FriendData.EFriendActions.Talk;
		this.trigger_yes_active = "talk_yes_active";
		this.trigger_yes_passive = "talk_yes_passive";
		this.trigger_no_active = "talk_no_active";
		this.trigger_no_passive = "talk_no_passive";
		this.animationTag = "talk";
	}

	/// <summary>
	/// True for any of the three black-market subjects. OnEnterState uses it to pick the offer flow
	/// or the purchase flow.
	/// </summary>
	private bool IsSubjectBlackMarket()
	{
		return base.manager.talkSubject == PlayerTalkState.ETalkSubject.BlackMarket || base.manager.talkSubject == PlayerTalkState.ETalkSubject.BlackMarketConsole || base.manager.talkSubject == PlayerTalkState.ETalkSubject.BlackMarketGame;
	}

	/// <summary>
	/// OnEnterState calls this only after checking targetPlayer for null. The flag is written as
	/// false in every other case, so a true value from an earlier talk does not carry over.
	/// </summary>
	private void EnterStateRelation()
	{
		if (Engine.Get().youtuber != null && Engine.Get().youtuber.currentFriendInteraction != null && (Engine.Get().youtuber.currentFriendInteraction.Relation == 0L || Engine.Get().youtuber.currentFriendInteraction.Relation == 1L || Engine.Get().youtuber.currentFriendInteraction.Relation == 7L))
		{
			base.manager.root_animator_player.SetBool("isLowFriendRelation", true);
			this.targetPlayer.root_animator_player.SetBool("isLowFriendRelation", true);
		}
		else
		{
			base.manager.root_animator_player.SetBool("isLowFriendRelation", false);
			this.targetPlayer.root_animator_player.SetBool("isLowFriendRelation", false);
		}
	}

	/// <summary>
	/// Runs only when the target has no minigame controllers yet. With sellType 0, one random
	/// controller is added only while completedQuest &lt; questNumber. For example, with 2 of 2
	/// quests done nothing is added, so the offer popup that follows is skipped. sellType 1 to 3
	/// adds a play-minigame goal of 1000 under the current subject. Any other sellType adds
	/// nothing.
	/// </summary>
	private void EnterStateBlackMarkserSell()
	{
		if (targetPlayer.sellType == 0)
		{
			if (targetPlayer.completedQuest < targetPlayer.questNumber)
			{
				EventMiniGameController eventMiniGameController = new EventMiniGameController();
				eventMiniGameController.GenerateRandom();
				eventMiniGameController.subject = ETalkSubject.BlackMarket;
				targetPlayer.eventMinigameController.Add(eventMiniGameController);
			}
		}
		else if (targetPlayer.sellType == 1 || targetPlayer.sellType == 2 || targetPlayer.sellType == 3)
		{
			EventMiniGameController eventMiniGameController = new EventMiniGameController();
			eventMiniGameController.SetupMinigame(EventMiniGameController.MinigameType.PlayeMinigame, 1000);
			eventMiniGameController.subject = manager.talkSubject;
			targetPlayer.maxMinigameScoreInScene = 0;
			if (targetPlayer.maxMinigameScoreInScene >= 1000)
			{
				eventMiniGameController.AddProgress(1000);
			}
			targetPlayer.eventMinigameController.Add(eventMiniGameController);
			// In the three Feria scenes, the first TRecreativa among the game's objects gets a
			// tutorial outline.
			if (Loader.ActualScene == Loader.Escenario.Feria1 || Loader.ActualScene == Loader.Escenario.Feria2 || Loader.ActualScene == Loader.Escenario.Feria3)
			{
				TRecreativa tRecreativa = (TRecreativa)Game.instance.tObjects.Find((TObject item) => item is TRecreativa);
				if (tRecreativa != null)
				{
					OutlineObject outline = tRecreativa.GetComponent<OutlineObject>();
					if (outline != null)
					{
						outline.SetTutorialOutline(-1f);
					}
					else
					{
						Debug.Log("NOT starting tuto " + tRecreativa.gameObject.name);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the intro popup, then builds the offer text. It checks the console subject first, then
	/// the game subject, then a decoration reward, then a cloth reward. GetSpriteRewardItemMarket
	/// follows the same order, so the text and the image match.
	/// </summary>
	private void EnterStateBlackMarkserSellActions()
	{
		UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_disco_blackmarket_intro_title"), LocaleManager.getLiteral("_disco_blackmarket_intro_des"), targetPlayer.youtuber);
		string msg = string.Empty;
		if (manager.talkSubject == ETalkSubject.BlackMarketConsole)
		{
			string consoleName = GamingPlatformDAO.GetConsoleEnumName(targetPlayer.consoleForSell.Id);
			msg = LocaleManager.getLiteral("_disco_blackmarket_offer_item_down_console", "name", LocaleManager.getLiteral(GamingGameLibraryDAO.getConsoleFullName(consoleName)));
		}
		else if (manager.talkSubject == ETalkSubject.BlackMarketGame)
		{
			// The game for sale is generated now, from every genre except Id 13, and stored in
			// gameForSell. The later purchase step reads its price from there.
			List<Gaming_genre> genders = GamingGameLibraryDAO.Generes.FindAll((Gaming_genre g) => g.Id != 13);
			Gaming_game lastGame = GamingGameLibraryDAO.GenerateNewRandomgame(targetPlayer.consoleForSell, Game.instance.GetEngine().current_day, genders, Engine.GetSavegame(), false, -1f);
			targetPlayer.gameForSell = lastGame;
			msg = LocaleManager.getLiteral("_disco_blackmarket_offer_item_down_game", "name", lastGame.Name);
			// For games, the offer popup is shown inside the cover callback.
			// GetSpriteRewardItemMarket reads caratulaGameForSell, which is set only here.
			CaratulaGenerator.Instance.GetCaratulaForGame(lastGame, null, delegate(Texture tex, object data)
			{
				// Builds the sprite from the whole texture width but its height minus 28 pixels,
				// with the pivot at the bottom-left and 128 pixels per unit.
				targetPlayer.caratulaGameForSell = Sprite.Create((Texture2D)tex, new Rect(0f, 0f, tex.width, tex.height - 28), new Vector2(0f, 0f), 128f);
				if (targetPlayer.eventMinigameController.Count > 0)
				{
					UIController.instance.ShowGenericPopupSuperHomoYoutuber(LocaleManager.getLiteral("_disco_blackmarket_intro_title"), targetPlayer.eventMinigameController[0].GetMiniMisisonName(), msg, GetSpriteRewardItemMarket(), targetPlayer.youtuber, null, 8f, false);
				}
			}, true);
		}
		else if (targetPlayer.rewardDeco != null)
		{
			msg = LocaleManager.getLiteral("_disco_blackmarket_offer_item_down_deco", "name", DecorationDAO.GetItemName(targetPlayer.rewardDeco));
		}
		else if (targetPlayer.rewardCloth != null)
		{
			msg = LocaleManager.getLiteral("_disco_blackmarket_offer_item_down_cloth", "name", LocaleManager.getLiteral(targetPlayer.rewardCloth.Title));
		}
		// Non-game offers show at once. If EnterStateBlackMarkserSell added no controller, only
		// the intro popup appears.
		if (manager.talkSubject != ETalkSubject.BlackMarketGame && targetPlayer.eventMinigameController.Count > 0)
		{
			UIController.instance.ShowGenericPopupSuperHomoYoutuber(LocaleManager.getLiteral("_disco_blackmarket_intro_title"), targetPlayer.eventMinigameController[0].GetMiniMisisonName(), msg, GetSpriteRewardItemMarket(), targetPlayer.youtuber, null, 8f, false);
		}
	}

	/// <summary>
	/// Runs on a later talk, while controllers exist; the caller guarantees index 0 is present. For
	/// a play-minigame controller, completion is decided only by the scene score. For example, a
	/// score of 950 gives false and shows the "hurry" popup instead of the purchase offer.
	/// </summary>
	private void EnterStateBlackMarkserSellMinigame()
	{
		bool bVec = targetPlayer.HasCompletedMarketMiniMissions();
		if (targetPlayer.eventMinigameController[0].type == EventMiniGameController.MinigameType.PlayeMinigame)
		{
			if (targetPlayer.maxMinigameScoreInScene >= 1000)
			{
				bVec = true;
			}
			else
			{
				bVec = false;
			}
		}
		if (bVec)
		{
			Debug.Log("mission completada.");
			string itemName = string.Empty;
			string formatMoney = string.Empty;
			float nPrice = 0f;
			// The price source follows the same subject and reward order as the offer text. A
			// console's price depends on the current day. A game uses the gameForSell that was
			// generated when the offer was made.
			if (manager.talkSubject == ETalkSubject.BlackMarketConsole)
			{
				itemName = GamingGameLibraryDAO.getConsoleFullName(targetPlayer.consoleForSell.Name);
				nPrice = GamingGameLibraryDAO.GetConsolePrice(targetPlayer.consoleForSell, Game.instance.GetEngine().current_day);
				formatMoney = LocaleManager.formatMoneyShort((double)nPrice, 0);
				Debug.Log("mission 1: " + itemName + " -> " + nPrice);
			}
			else if (manager.talkSubject == ETalkSubject.BlackMarketGame)
			{
				itemName = GamingGameLibraryDAO.getConsoleFullName(targetPlayer.consoleForSell.Name);
				formatMoney = LocaleManager.formatMoneyShort((double)targetPlayer.gameForSell.Price, 0);
				nPrice = (float)targetPlayer.gameForSell.Price;
				Debug.Log("mission 2: " + itemName + " -> " + nPrice);
			}
			else if (targetPlayer.rewardDeco != null)
			{
				itemName = DecorationDAO.GetItemName(targetPlayer.rewardDeco);
				formatMoney = LocaleManager.formatMoneyShort(targetPlayer.rewardDeco.Price, 0);
				nPrice = targetPlayer.rewardDeco.Price;
				Debug.Log("mission 3: " + itemName + " -> " + nPrice);
			}
			else if (targetPlayer.rewardCloth != null)
			{
				itemName = LocaleManager.getLiteral(targetPlayer.rewardCloth.Title);
				formatMoney = LocaleManager.formatMoneyShort(targetPlayer.rewardCloth.Price, 0);
				nPrice = targetPlayer.rewardCloth.Price;
				Debug.Log("mission 4: " + itemName + " -> " + formatMoney);
			}
			string message = LocaleManager.getLiteral("_disco_blackmarket_offer_complete", "name", itemName, "price", formatMoney);
			// Accepting first checks free storage for consoles or games. When there is none, it
			// returns before any money is spent, so the controllers stay and the player can try
			// again later.
			UIController.instance.ShowGenericPopupSuperBiYoutuber(LocaleManager.getLiteral("_disco_blackmarket_offer_complete_title"), message, LocaleManager.getLiteral("purchase"), string.Empty, GetSpriteRewardItemMarket(), targetPlayer.youtuber, delegate(bool ok)
			{
				if (ok)
				{
					if (manager.talkSubject == ETalkSubject.BlackMarketConsole)
					{
						if (GamingPlatformDAO.FreeConsolesSpace() <= 0)
						{
							if (!UIController.instance.IsTherePopupVisible())
							{
								UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_shop_no_console_space_title"), LocaleManager.getLiteral("_shop_no_console_space_text"), Narrativa.GetYoutuberController(), null, 0f, false);
							}
							return;
						}
					}
					else if (manager.talkSubject == ETalkSubject.BlackMarketGame && GamingGamesOwnedDAO.FreeGamesSpace() <= 0)
					{
						if (!UIController.instance.IsTherePopupVisible())
						{
							UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_shop_no_game_space_title"), LocaleManager.getLiteral("_shop_no_game_space_text"), Narrativa.GetYoutuberController(), null, 0f, false);
						}
						return;
					}
					// The price is truncated to an int, so 49.99 charges 49.
					if (Game.instance.GetEngine().SpendMoney((int)nPrice))
					{
						// Clearing the controllers makes the next talk start a new offer through
						// EnterStateBlackMarkserSell. The incremented completedQuest is what
						// eventually stops new sellType 0 offers.
						targetPlayer.eventMinigameController.Clear();
						targetPlayer.completedQuest++;
						if (manager.talkSubject == ETalkSubject.BlackMarketConsole)
						{
							GamingPlatformDAO.PurchaseConsole((int)targetPlayer.consoleForSell.Id, 0);
							DeliveryDataDAO.AddConsoleDelivery(targetPlayer.consoleForSell, 0, Game.instance.GetEngine().current_day);
							if (Game.instance.place is Presentacio && (Game.instance.place as Presentacio).goConsoleToSell.name.ToLower() == targetPlayer.consoleForSell.Name.ToString())
							{
								(Game.instance.place as Presentacio).goConsoleToSell.SetActive(false);
							}
							Logros.Unlock(Logros.LogroID.ACH_RETRO);
						}
						else if (manager.talkSubject == ETalkSubject.BlackMarketGame)
						{
							DeliveryDataDAO.AddGameDelivery(targetPlayer.gameForSell, Game.instance.GetEngine().current_day);
							GamingGamesOwnedDAO.AddPurchasedGame((int)targetPlayer.gameForSell.Id, StoreDAO.PuchaseState.Delivering);
							targetPlayer.HideAlertSign();
						}
						else if (targetPlayer.rewardCloth != null)
						{
							ClothDAO.AddPurchaseCloth((int)targetPlayer.rewardCloth.Id);
							targetPlayer.HideAlertSign();
						}
						else if (targetPlayer.rewardDeco != null)
						{
							DecorationDAO.AddOwned((DecorationDAO.TYPE)targetPlayer.rewardDeco.Id, StoreDAO.PuchaseState.Purchased);
							targetPlayer.HideAlertSign();
						}
					}
					else
					{
						// When the money can't be spent, nothing is cleared, so the same offer is
						// still open on the next talk.
						UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_no_money_black_market"), LocaleManager.getLiteral("_no_money_black_market_desc"), Engine.Get().youtuber, null
, 0f, false);
					}
				}
			});
		}
		else
		{
			UIController.instance.ShowGenericPopupSuperHomoYoutuber(LocaleManager.getLiteral("_disco_blackmarket_intro_title"), targetPlayer.eventMinigameController[0].GetMiniMisisonName(), LocaleManager.getLiteral("_disco_blackmarket_hurry"), GetSpriteRewardItemMarket(), targetPlayer.youtuber, null, 8f, false);
		}
	}

	/// <summary>
	/// The base runs first and sets success and targetPlayer. A missing target cancels the whole
	/// action before any animator flag or scoring is touched.
	/// </summary>
	public override void OnEnterState()
	{
		base.OnEnterState();
		if (manager == null)
		{
			return;
		}
		if (targetPlayer == null)
		{
			manager.CancelCurrentAction();
			return;
		}
		EnterStateRelation();
		if (manager.IsMainPlayer && success)
		{
			prepareToTalk = true;
			targetPlayer.timesTalkedInCurrentAppearence++;
			// Event scoring happens only outside the house, and only while an event is active. The
			// None subject counts as a plain relation talk; any other subject adds promotion score
			// for that subject.
			if (!Loader.IsInHouse())
			{
				if (Engine.Get().eventController.GetEvent() != null)
				{
					if (manager.talkSubject == ETalkSubject.None)
					{
						Engine.Get().eventController.AddRelationAction(FriendData.EFriendActions.Talk);
					}
					else
					{
						Engine.Get().eventController.AddPromotionScore(manager.talkSubject);
					}
				}
			}
			if (!manager.isFriend)
			{
				// prepareGift clears hasGamePresentation, so a gift is given only once per
				// presentation.
				if ((manager.talkSubject == ETalkSubject.GamePresentation || manager.talkSubject == ETalkSubject.FreeSong || manager.talkSubject == ETalkSubject.FreeReceta) && targetPlayer.hasGamePresentation)
				{
					prepareGift();
				}
				else if (IsSubjectBlackMarket() && targetPlayer.sellsStuff && (targetPlayer.eventMinigameController == null || targetPlayer.eventMinigameController.Count == 0))
				{
					EnterStateBlackMarkserSell();
					EnterStateBlackMarkserSellActions();
				}
				else if (IsSubjectBlackMarket() && targetPlayer.sellsStuff && targetPlayer.eventMinigameController != null && targetPlayer.eventMinigameController.Count > 0)
				{
					EnterStateBlackMarkserSellMinigame();
				}
				// Only targets that do not sell stuff fire the TalkedWith event.
				if (targetPlayer != null && targetPlayer.youtuber != null && !targetPlayer.sellsStuff)
				{
					PlayerStateManager.OnEvent_event_TalkedWith(targetPlayer.youtuber.GetID());
				}
			}
		}
		else if (!manager.isFriend && !manager.isMom && !manager.isXaxa && success)
		{
			AI_Talk aI_Talk = manager.GetComponent<AI_Talk>();
			if (aI_Talk == null || aI_Talk.callback == null)
			{
				prepareToTalk = true;
			}
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// The reaction and the turning both need the manager, the target and the target's
		// youtuber.
		if (!(manager == null) && !(targetPlayer == null) && !(targetPlayer.youtuber == null))
		{
			if (this.prepareToTalk)
			{
				int ranking = YoutuberDAO.GetRanking(targetPlayer.youtuber.data);
				// The yacht invite needs the Yatch subject, a scene outside the house other than
				// Barco, current_house of at least 2, and a target ranking from 1 to 20. The
				// static AskedToGoToYatch flag is set right after the request, before the player
				// answers, so the invite is offered at most once while that flag stays true.
				if (manager.talkSubject == ETalkSubject.Yatch && !Loader.IsInHouse() && Loader.ActualScene != Loader.Escenario.Barco && Engine.Get().current_house >= 2 && ranking > 0 && ranking <= 20 && !PlaceEvent.AskedToGoToYatch)
				{
					targetPlayer.AnimatorSetTrigger(trigger_yes_passive);
					targetPlayer.subs = null;
					manager.AnimatorSetTrigger(trigger_yes_active);
					// The popup waits for the target's photo. Whatever the answer, the target is
					// returned to idle, and a yes also creates the Barco event.
					Game.instance.youtubeGen.GetPhoto(targetPlayer.youtuber, delegate(Sprite s, UnityEngine.Object data)
					{
						UIController.instance.ShowGenericPopupBi(LocaleManager.getLiteral(targetPlayer.youtuber.name), LocaleManager.getLiteral("_npc_invite_to_yatch"), s, delegate(bool ok)
						{
							if (ok)
							{
								Engine.Get().events.CreateBarcoEvent(targetPlayer.youtuber.GetID());
							}
							if (targetPlayer != null)
							{
								Debug.Log("TARGET PLAYER NO ES NULL");
								AI_Base targetAI = targetPlayer.GetComponent<AI_Base>();
								targetPlayer.CancelCurrentAction();
								targetPlayer.ChangeState(EPlayerStates.PS_Idle);
								if (targetAI != null)
								{
								}
								else
								{
									Debug.Log("AI ES NULL");
								}
							}
							else
							{
								Debug.Log("TARGET PLAYER NULL");
							}
						}, 0f);
					}, null);
					PlaceEvent.AskedToGoToYatch = true;
				}
				else if (manager.IsMainPlayer)
				{
					// The reply depends on channel type, subject and adequation, and can be null.
					// A null reply still plays the bubbles and triggers, but no popup or comment
					// is shown.
					string messageNPC = Engine.Get().socialNetworkDAO.GetMessageNPC(Engine.GetChannelType(), manager.talkSubject, manager.talkAdequation);
					manager.uiBubble.SetOnce(UIBubble.ELiteral.love, 4f);
					// A negative adequation shows the Err bubble on the target and fires the "no"
					// passive trigger; otherwise the target shows love and fires the "yes" one.
					if (manager.talkAdequation < 0)
					{
						targetPlayer.uiBubble.SetOnce(UIBubble.ELiteral.Err, 4f);
					}
					else if (targetPlayer.uiBubble != null)
					{
						targetPlayer.uiBubble.SetOnce(UIBubble.ELiteral.love, 4f);
					}
					targetPlayer.AnimatorSetTrigger((manager.talkAdequation < 0) ? trigger_no_passive : trigger_yes_passive);
					targetPlayer.subs = null;
					manager.AnimatorSetTrigger(trigger_yes_active);
					if (messageNPC != null)
					{
						UIController.instance.ShowGenericPopupHomoYoutuber(targetPlayer.youtuber.name, messageNPC, targetPlayer.youtuber);
						if (!Loader.IsInHouse())
						{
							Game.instance.GetEngine().eventController.AddComment(messageNPC, targetPlayer.youtuber.GetID());
						}
					}
				}
				this.prepareToTalk = false;
			}
			// Outside the cine scene, the manager turns toward the target every frame. The
			// direction is flattened onto the horizontal plane so the manager does not tilt, and
			// the Lerp factor of deltaTime*10 eases the turn over a few frames.
			if (Loader.ActualScene != Loader.Escenario.cine)
			{
				lookRotVector = Vector3.ProjectOnPlane(targetPlayer.transform.position - manager.transform.position, Vector3.up);
				quatrotationManager = Quaternion.LookRotation(lookRotVector);
				manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, quatrotationManager, Time.deltaTime * 10f);
				if (manager.IsMainPlayer && manager.talkSubject != ETalkSubject.BlackMarket)
				{
					// Pushes the main player back when the squared distance is below 0.36 - 0.05 =
					// 0.31, a distance of about 0.557. The goal point lies 0.6 further from the
					// target than the manager. For example, at distance 0.5 with deltaTime 0.02,
					// the Lerp factor is 0.1, so the manager moves 0.06 to a distance of 0.56 and
					// the push stops.
					float minDistance = 0.6f;
					Vector3 v = targetPlayer.transform.position - manager.transform.position;
					if (v.sqrMagnitude < minDistance * minDistance - 0.05f)
					{
						v = manager.transform.position - v.normalized * minDistance;
						manager.transform.position = Vector3.Lerp(manager.transform.position, v, Time.deltaTime * 5f);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns null when no subject or reward matches. For games it is null until the cover
	/// callback has run.
	/// </summary>
	private Sprite GetSpriteRewardItemMarket()
	{
		Sprite result = null;
		if (manager.talkSubject == ETalkSubject.BlackMarketConsole)
		{
			result = GamingPlatformDAO.GetPlatformImage(targetPlayer.consoleForSell);
		}
		else if (manager.talkSubject == ETalkSubject.BlackMarketGame)
		{
			result = targetPlayer.caratulaGameForSell;
		}
		else if (targetPlayer.rewardDeco != null)
		{
			result = AssetsLoader.Instance.GetImage(targetPlayer.rewardDeco.Image_path).sprite;
		}
		else if (targetPlayer.rewardCloth != null)
		{
			result = AssetsLoader.Instance.GetImage("Store/Cloth/" + targetPlayer.rewardCloth.Store_icon_path).sprite;
		}
		return result;
	}

	/// <summary>
	/// Clears the presentation flag first, so the gift is given once. Gaming and Music channels
	/// look the item up by gamePresentationID. Cocina ignores that ID and creates a random recipe.
	/// Any other channel adds no item, keeps the gaming literal, and the agenda tag ends in -1.
	/// </summary>
	private void prepareGift()
	{
		targetPlayer.hasGamePresentation = false;
		string literal = "_special_action_ask_game_message";
		string tagPrefix = "game_";
		long itemId = -1L;
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
		{
			Gaming_game gameForID = GamingGameLibraryDAO.GetGameForID(targetPlayer.gamePresentationID);
			GamingGamesOwnedDAO.AddPurchasedGame((int)gameForID.Id, StoreDAO.PuchaseState.Delivering);
			// Each delivery is dated 0.001 after the current day, the same time given to the
			// agenda row below.
			DeliveryDataDAO.AddGameDelivery(gameForID, Game.instance.GetEngine().current_day + 0.001f);
			itemId = gameForID.Id;
		}
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
		{
			literal = "_special_action_ask_song_message";
			tagPrefix = "song_";
			Music_song songForID = MusicLibraryDAO.GetSongForID(targetPlayer.gamePresentationID);
			MusicSongsOwnedDAO.AddPurchasedSong((int)songForID.Id, StoreDAO.PuchaseState.Delivering);
			DeliveryDataDAO.AddSongDelivery(songForID, Game.instance.GetEngine().current_day + 0.001f);
			itemId = songForID.Id;
		}
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
		{
			literal = "cook_special_action_ask_receipt_message";
			tagPrefix = "receta_";
			Cocina_receta cocina_receta = CocinaLibraryDAO.CreateRandomReceta();
			CocinaRecetaOwnedDAO.AddPurchasedReceta((int)cocina_receta.Id, StoreDAO.PuchaseState.Delivering);
			DeliveryDataDAO.AddRecetaDelivery(cocina_receta, Game.instance.GetEngine().current_day + 0.001f);
			itemId = cocina_receta.Id;
		}
		UIController.instance.ShowGenericPopupHomoYoutuber(targetPlayer.youtuber.name, LocaleManager.getLiteral(literal), targetPlayer.youtuber);
		Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + 0.001f, Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, tagPrefix + itemId);
	}

	/// <summary>
	/// Called per frame, so the gain is deltaTime * Inc_relation * adequation, and -2 is capped to
	/// -1. For example, Inc_relation 5, adequation 1 and deltaTime 0.02 add 0.1 per frame.
	/// </summary>
	public override void IncreaseRelation()
	{
		int talkAdequation = manager.talkAdequation;
		if (talkAdequation == -2)
		{
			talkAdequation = -1;
		}
		Game.instance.GetEngine().youtuber.IncreaseFriendLevelRelation(Game.instance.GetEngine().youtuber.currentFriendInteraction, Time.deltaTime * (float)Game.instance.GetEngine().youtuber.currentNPCResponse.Inc_relation * talkAdequation, false);
	}

	/// <summary>
	/// Applies only when the main player ends a talk with a target whose Is_professional is 2 and
	/// who represents a company.
	/// </summary>
	public override void OnExitState()
	{
		base.OnExitState();
		if (!(manager == null) && manager.youtuber != null && !(targetPlayer == null) && targetPlayer.youtuber != null && manager.IsMainPlayer && targetPlayer.youtuber.data.Is_professional == 2L)
		{
			Company_data companyByRepresentant = CompanyDAO.GetCompanyByRepresentant(targetPlayer.youtuberID);
			if (UIController.instance != null && companyByRepresentant != null)
			{
				int companyLevel = CompanyDAO.getCompanyLevel((int)companyByRepresentant.Id);
				companyLevel = Mathf.Clamp(companyLevel, 0, 4);
				// The level is clamped to 0 through 4, and Random.Range(0, 2) picks 0 or 1, so a
				// key looks like "_representante_comment_level2_1".
				string message = LocaleManager.getLiteral("_representante_comment_level" + companyLevel + "_" + UnityEngine.Random.Range(0, 2), "name", manager.youtuber.name, "companyName", LocaleManager.getLiteral(companyByRepresentant.Name));
				UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral(companyByRepresentant.Name), message, targetPlayer.youtuber);
			}
		}
	}
}
