/*
 * Drives how non-player youtubers react to social actions and how they start actions of their own.
 * WillAcceptAction decides whether a requested action is accepted, using a friend's affinity and a
 * per-action response row, and it adjusts and saves affinity either way. DailyUpdate picks at most
 * one candidate friend and proactive action into pendingPack. HourlyUpdate later offers that pack
 * in a popup once the player is free, and on acceptance routes it through PerformAction.
 * PerformAction turns each action into an order queued on a player, an event, or a direct change
 * to the record. Init must run before either action table is queried.
 */
using UnityEngine;
using System.Collections.Generic;
using DAO;
using System;
using System.Linq;
using Random = UnityEngine.Random;


public class NPCController
{
    /// <summary>
    /// Set by DailyUpdate and consumed by HourlyUpdate; null means nothing is waiting. It stays set
    /// across hours while the player is busy, and it is cleared once the popup has been requested.
    /// </summary>
    private NPCActionPack pendingPack;
    /// <summary>
    /// Proactive action rows, filtered in GetRandomFriendData after Init has called GetAll on them.
    /// </summary>
    private Npc_proactive_actionss proactivesALL;
    /// <summary>
    /// Response rows, matched by Name against the requested action's enum name in WillAcceptAction.
    /// </summary>
    private Npc_response_actions actionsAll;

    public NPCController(){
        proactivesALL = new Npc_proactive_actionss();
        actionsAll = new Npc_response_actions();
    }
    
    /// <summary>
    /// Must be called before WillAcceptAction or GetRandomFriendData, because both query these
    /// tables.
    /// </summary>
    public void Init(){
        proactivesALL.GetAll();
        actionsAll.GetAll();
    }

    /// <summary>
    /// Returns true when the NPC agrees. A known youtuber always accepts Interview,
    /// StopColaboration and AskColaboration. Any other action is decided by the first response row
    /// whose Name equals the action's enum name. The result is false when the friend record or such
    /// a row is missing.
    /// </summary>
    public bool WillAcceptAction(FriendData.EFriendActions action, int youtuberID)
    {
        if ( youtuberID == -1 )  // El -1 significa que un Npc no lo ganaste aun.
            return false;

        // These three are accepted without any affinity check or change.
        if ( action == FriendData.EFriendActions.Interview )
            return true;
        
        if (action == FriendData.EFriendActions.StopColaboration)
            return true;
        
        if (action == FriendData.EFriendActions.AskColaboration)
            return true;

        // Carga del Amigo.
        Friend_data friend = FriendData.GetByYoutuber(youtuberID);
        // Carga de la respuesta al recibir una action en concreto
        List<Npc_response_action> npcResponseAction = new List<Npc_response_action>();
        // Only the first matching row is used below; any further rows with the same name are
        // ignored.
        npcResponseAction = actionsAll.FindAll(a => a.Name == action.ToString());
        if ( friend != null && npcResponseAction != null && npcResponseAction.Count >= 1){
            // Generamos un dispersion aleatorio. (hace la decisión no 100% predecible, para ver a veces la respuesta cambiar de lo que es lógico)
            float dispersion = UnityEngine.Random.Range(-npcResponseAction[0].Dispersion_affinity, npcResponseAction[0].Dispersion_affinity);
            // The threshold is Min_affinity shifted by the random dispersion. Example:
            // Min_affinity 50 and Dispersion_affinity 10 give a threshold anywhere from 40 to 60,
            // so an affinity of 55 is accepted whenever the roll is 5 or less.
            if(friend.Affinity >= npcResponseAction[0].Min_affinity + dispersion ){
                // El Youtuber acepta lo que le pidas.  
                Engine.Get().youtuber.currentNPCResponse = npcResponseAction[0];
                
                // Juntar youtubers de parrandeo
                if (action == FriendData.EFriendActions.InviteParty){
                    
                    // Comprobamos que el youtuber no esta quedándose contigo en tu casa.
                    PlayerStateManager[] playerStateManagers = GameObject.FindObjectsOfType<PlayerStateManager>();
                    // A party invite is refused if any player-state object in the scene already
                    // belongs to this youtuber, or if the player is recording or post-producing a
                    // video. These refusals return before the affinity change below, so they leave
                    // affinity untouched, although currentNPCResponse has already been set.
                    foreach ( PlayerStateManager psm in playerStateManagers ){
                        if( psm == null || psm.youtuber == null ) continue;

                        if ( psm.youtuber.GetID() == youtuberID ) {
                            // Es un npc que está en mi casa visitándome
                            return false;
                        }
                    }
                    if ( Engine.Get().IsPlayerVideoInProgress() )
                    {
                        return false;
                    }
                    if ( Engine.Get().IsPlayerVideoPostProducing() )
                    {
                        return false;   
                    }
                    
                    
                    
                    
                }
                
                
                // Acceptance raises affinity by the row's two increments combined, then caps it at
                // 100. For example, affinity 95 with increments 3 and 4 reaches 102 and is capped
                // to 100.
                friend.Affinity += (npcResponseAction[0].Inc_affinity_per_day + npcResponseAction[0].Inc_affinity_constant);
                if (friend.Affinity > 100)
                    friend.Affinity = 100;
                friend.Save();

                return true;
            }
            else{
                // El youtuber no acepta, le baja afinidad.
                friend.Affinity -= (npcResponseAction[0].Inc_affinity_per_day + npcResponseAction[0].Inc_affinity_constant);
                // Refusal lowers affinity by the same combined amount, floored at 0.
                if (friend.Affinity < 0)
                    friend.Affinity = 0;
                
                // Each refusal also takes 0.1 from the relation level. When the level drops below
                // zero, the relation itself is stepped down before the record is saved.
                FriendData.DecrementRelationLevel(friend, 0.1f);
                if (friend.Level < 0.0f){
                    FriendData.DecreaseRelation(friend);
                }
                
                friend.Save();
            }
        }
        // Reached on refusal, or when there is no friend record or no matching response row.
        return false;
    
    
    }
    
    

    
    
    
    /// <summary>
    /// Offers the pending proactive action to the player. Every guard that returns early keeps
    /// pendingPack, so the same offer is retried on a later hour. The pack is dropped only after
    /// the popup has been requested, or when DailyUpdate replaces it. Npc_action must be an exact
    /// EFriendActions member name, otherwise Enum.Parse throws.
    /// </summary>
    public void HourlyUpdate(){
        // Nothing happens outside the house, during an active tutorial, or before the narrative
        // allows errands.
        if (pendingPack != null && Loader.IsInHouse() && !Engine.Get().tutorial.istutorialActive && Engine.Get().narrativa.CanAccessEncargos()) {
            // -------------- Not do NPC action if a Youtuber is near YOU ------------------
            if ( Game.instance.GetPlayerInSceneWithId( (int)pendingPack.youtuber.Id ) != null  ){
                return;
            }
            // -------------- Not do NPC action if a Youtuber is near YOU ------------------
            
            
            
            // ---------------- Not do NPC action if you are busy  ----------------
            if ( UIController.instance.IsTherePopupOrQueue() ) {
                return;
            }
            
            // Only the first player is checked; any state other than walking or idle postpones the
            // offer.
            PlayerStateManager mailplayer = Game.instance.player[0];
            if ( mailplayer.currentStateEnum != EPlayerStates.PS_Walk &&  mailplayer.currentStateEnum != EPlayerStates.PS_Idle ){
                return;
            }
            
            // ---------------- Not do NPC action if you are recording---------------- 
            
            if ( Engine.Get().IsPlayerVideoInProgress() || Engine.Get().IsManualVideoInProgress() ) {
                return;
            }
            
            // ---------------- Not do NPC action if you are busy  ----------------

    
            
            // ------------------------------ Lanzamos la accion pendiente NPC --------------------
            FriendData.EFriendActions action = (FriendData.EFriendActions) Enum.Parse( typeof (FriendData.EFriendActions), pendingPack.proactive.Npc_action);

            // The popup callback reads this local copy, because the field pendingPack is set to
            // null at the end of this method, before the player can answer.
            NPCActionPack myPendingPack = pendingPack;
            
            
            // The controller is initialised from the pack's youtuber and passed to GetPhoto; its
            // name also becomes the popup title.
            YoutuberController yc = new YoutuberController();
            yc.Init(pendingPack.youtuber);
            Game.instance.youtubeGen.GetPhoto(yc,
                delegate(Sprite s, UnityEngine.Object data) {
                    // The body text key is built from the action name, so Hug gives
                    // "_npc_proactive_Hug". Declining runs nothing.
                    UIController.instance.ShowGenericPopupBi(LocaleManager.getLiteral(yc.name), 
                        LocaleManager.getLiteral("_npc_proactive_"+action), s,
                        delegate(bool ok)
                        {
                            if (ok)
                            {
                                // On acceptance, Talk is run as Chat. The first player performs
                                // the action with no target state or object, only the friend
                                // record.
                                FriendData.EFriendActions tmp_action = action;
                                if (tmp_action == FriendData.EFriendActions.Talk)
                                    tmp_action = FriendData.EFriendActions.Chat;
                                PerformAction (Game.instance.player[0], null, tmp_action, null, myPendingPack.friend);
                            }
                        },0.0f);
                }, null);
    
            
            
            
            
                
            // These logs read pendingPack before it is cleared below.
            Debug.Log("NPC AUTO ACTIOOOOON!!!!");
            Debug.Log("youtuber: "+pendingPack.youtuber.Id + " name:"+pendingPack.youtuber.Name);
            Debug.Log("friend: "+pendingPack.friend.Youtuber + " relation:"+ pendingPack.friend.Relation + " affinity:"+ pendingPack.friend.Affinity);
            Debug.Log("action: "+pendingPack.proactive.Npc_action);
           
            // Cleared whether or not the player later accepts, so each chosen pack is offered
            // once.
            pendingPack = null;
        }
    }
    
    /// <summary>
    /// Replaces any pending pack with a freshly chosen one, which may be null. While a manual video
    /// is in progress, the old pack is kept instead.
    /// </summary>
    public void DailyUpdate() {
        if ( Game.instance.GetEngine().IsManualVideoInProgress() ) {
            return ;
        }
        pendingPack = GetRandomFriendData();
    }

    
    
    /// <summary>
    /// Carries out an action for player state psm1 toward psm2. Most actions only enqueue an order
    /// on psm1 and are skipped when psm1.isFriend is set. InviteParty, FollowFB, UnfollowFB and the
    /// direct StopColaboration path change records immediately. ColaborateOneVideo, PostMessage and
    /// PostPhoto do nothing. _talkSubject and talkAdequation matter only for Talk.
    /// </summary>
    public void PerformAction(PlayerStateManager psm1, PlayerStateManager psm2, FriendData.EFriendActions action, TObject objeto,
        Friend_data friend, PlayerTalkState.ETalkSubject _talkSubject = PlayerTalkState.ETalkSubject.None, int talkAdequation = 1)
    {
        if (action == FriendData.EFriendActions.Chat) {
            // The chat order carries the friend record instead of a target state, so it works with
            // psm2 null.
            psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_ChatWithFriend, psm1, null, friend));
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ChatMobil);
            
             //Tutorial Social
                
            if ( Engine.Get().tutorial.isPostTutorial && Engine.Get().tutorial.actualPostTutorialKey == TutorialManager.PostTutorial.Social  ) {
                // During the Social post-tutorial step, the computer object is outlined and the
                // camera moves toward its start point.
                TComputer tcom = (TComputer) Game.instance.tObjects.Find(item => item is TComputer);
                var o =tcom.GetComponent<OutlineObject>();
                o.SetTutorialOutline(-1);
                Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tcom.trStart.position, 75, false, 0.5f,0.7f);
            
            }
        } else if (action == FriendData.EFriendActions.Dance) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_Dance, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.Talk) {
            if (_talkSubject == PlayerTalkState.ETalkSubject.Multiplayer)
            {
                // The chance to refuse grows by 7 points for each level the NPC is above the
                // player, clamped to 0–100. Example: NPC level 12 and player level 5 give 49.
                // Random.Range(0, 100) yields 0 to 99, so rolls 50 to 99 accept, half the time. An
                // NPC fifteen levels higher gives 105, clamped to 100, which no roll exceeds, so
                // the request is always refused.
                int refuseChance = Mathf.Clamp((psm2.youtuber.mainLevel - psm1.youtuber.mainLevel) * 7, 0, 100);
                if (Random.Range(0, 100) > refuseChance)
                {
                    // Acceptance stores a pending multiplayer game and the friend's youtuber in
                    // static fields, then sends the first player to the first games-collection
                    // object. This subject and the two below read psm2.youtuber, so they need a
                    // target state.
                    UIGamesCollection.MultiplayerGamePending = true;
                    UIGamesCollection.MultiplayerGameYoutuberId = friend.Youtuber;
                    Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], Game.instance.tObjects.Find(o => o is TCollectionGames)));
                }
                else
                {
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_no_video_multiplayer_title"),
                        LocaleManager.getLiteral("_no_video_multiplayer"), psm2.youtuber, null, 0f, false);
                    // Refusal costs 5 affinity and 20% of the relation level; for example, level
                    // 0.5 becomes 0.4.
                    friend.Affinity -= 5;
                    friend.Level *= 0.8f;
                    friend.Save();
                }
            }
            else if (_talkSubject == PlayerTalkState.ETalkSubject.Duet)
            {
                // Same refusal formula and penalty as the Multiplayer branch, but for a duet
                // through the songs collection at the music shelf.
                int refuseChance = Mathf.Clamp((psm2.youtuber.mainLevel - psm1.youtuber.mainLevel) * 7, 0, 100);
                if (Random.Range(0, 100) > refuseChance)
                {
                    UISongsCollection.MultiplayerGamePending = true;
                    UISongsCollection.MultiplayerGameYoutuberId = friend.Youtuber;
                    Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], Game.instance.tObjects.Find(o => o is TMusicShelf)));
                }
                else
                {
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_no_video_multiplayer_title"),
                        LocaleManager.getLiteral("_no_video_multiplayer"), psm2.youtuber, null, 0f, false);
                    friend.Affinity -= 5;
                    friend.Level *= 0.8f;
                    friend.Save();
                }
            }
            else if (_talkSubject == PlayerTalkState.ETalkSubject.CocinandoCon)
            {
                // Same formula again, this time for a cooking video through the receipt shelf.
                int refuseChance = Mathf.Clamp((psm2.youtuber.mainLevel - psm1.youtuber.mainLevel) * 7, 0, 100);
                if (Random.Range(0, 100) > refuseChance)
                {
                    UICookingCollection.MultiplayerVideoPending = true;
                    UICookingCollection.MultiplayerVideoYoutuberId = friend.Youtuber;
                    Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], Game.instance.tObjects.Find(o => o is TReceiptShelf)));
                }
                else
                {
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_no_video_multiplayer_title"),
                        LocaleManager.getLiteral("_no_video_multiplayer"), psm2.youtuber, null, 0f, false);
                    friend.Affinity -= 5;
                    friend.Level *= 0.8f;
                    friend.Save();
                }
            }
            else if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_Talk, psm2, objeto, true, _talkSubject, talkAdequation));
        } else if (action == FriendData.EFriendActions.InviteParty) {
            // The disco event is dated a hundredth of a day after the current day, so day 12 gives
            // 12.01.
            float finalDay = Game.instance.GetEngine().current_day + 0.01f;
            DAO.Event currentEvent = EventDAO.CreateDisco(finalDay);

            // Friends_ids holds the friend's youtuber id followed by a fixed suffix.
            currentEvent.Friends_ids = friend.Youtuber + "_X_X";

            Game.instance.GetEngine().events.AddIncomingEvent(currentEvent);
            // The event is marked as paid and saved after it has been registered as incoming.
            currentEvent.Payed = 1;
            currentEvent.Save();
        } else if (action == FriendData.EFriendActions.FollowFB) {
            Game.instance.GetEngine().socialNetworkDAO.CreateNewFollower((int) friend.Youtuber);
        } else if ( action == FriendData.EFriendActions.AskColaboration){
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_AskCollaboration, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.AskDate) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_AskDate, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.AskEngage) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_AskEngage, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.AskSeriousRelation) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_AskRelation, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.ColaborateOneVideo){
        } else if (action == FriendData.EFriendActions.Flirt) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_Flirt, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.Gift) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_Gift, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.Hug) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_Hug, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.Kiss) {
            if (!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_Kiss, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.SuperKiss) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_SuperKiss, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.PostMessage) {
        } else if (action == FriendData.EFriendActions.PostPhoto) {
        } else if (action == FriendData.EFriendActions.StopColaboration) {
            // When called with no target state, as from an accepted proactive offer, the friend
            // becomes a Hater at once instead of a break order being queued.
            if (psm2 == null && friend != null){
                FriendData.BreakRelation(friend, FriendData.EFriendRelation.Hater);
            }else{
                if(!psm1.isFriend)
                    psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_BreakCol, psm2, objeto, true));
            }
            
        } else if (action == FriendData.EFriendActions.StopRelation) {
            if(!psm1.isFriend)
                psm1.EnqueueAction(new OrderQueue(EOrderActions.OA_BreakRel, psm2, objeto, true));
        } else if (action == FriendData.EFriendActions.UnfollowFB) {
            Game.instance.GetEngine().socialNetworkDAO.UnFollowFB((int) friend.Youtuber);
        }
    }
    
    /// <summary>
    /// Picks an NPC to act on its own. Candidates are up to the first six friends that are neither
    /// Unknown nor Hater, plus up to the first three Unknown ones, in FriendData.GetAll order.
    /// Friends already targeted by a queued chat, or present as player or friend states, are
    /// removed, and the rest are shuffled. The first friend with a matching proactive action wins.
    /// Returns null when none matches.
    /// </summary>
    public NPCActionPack GetRandomFriendData(){
        List<Friend_data> friends = new List<Friend_data>();
        List<Friend_data> fList = new List<Friend_data>(FriendData.GetAll());
        List<Friend_data> fListFiltered = fList.FindAll(f => f.Relation != (int) FriendData.EFriendRelation.Unknown && f.Relation != (int) FriendData.EFriendRelation.Hater);
        if( fListFiltered.Count < 6 ) {
            friends.AddRange(fListFiltered);
        }else{
            friends.AddRange(fListFiltered.GetRange(0,6));
        }
        
        
        fListFiltered = fList.FindAll(f => f.Relation == (int) FriendData.EFriendRelation.Unknown);
        if( fListFiltered.Count < 3 ) {
            friends.AddRange(fListFiltered);
        }else{
            friends.AddRange(fListFiltered.GetRange(0,3));
        }

        
        // Borrar la acción de chatear si ya está encolada
        if (Game.instance.player[0] != null && Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_ChatWithFriend) ) {
            // Only the friend of the first queued chat order is removed.
            var order = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_ChatWithFriend);
            if (order != null) {
                friends.Remove(order.friend);
            }
        }

        // Borrar los que sean de tu familia
        List<PlayerStateManager> finalStateManagers = new List<PlayerStateManager>(Game.instance.friends);
        if (Game.instance.player != null)
            finalStateManagers.AddRange(Game.instance.player);
        // i advances only when nothing is removed, because RemoveAt shifts the next item into slot
        // i.
        for ( int i = 0; i < friends.Count; ) {
            if (friends[i] == null) continue;
            var psm = finalStateManagers.Find(pm => pm != null && pm.youtuberID == friends[i].Youtuber);
            // This is Unity's object truth test, so a match counts only if it is non-null and not
            // destroyed.
            if (psm) {
                friends.RemoveAt(i);
            } else {
                i++;
            }
        }
        

        
        // Shuffle list
        System.Random rng = new System.Random();
        // Fisher–Yates shuffle: each slot, starting from the end, swaps with a random index at or
        // below it, so every order is equally likely.
        for (int i = friends.Count - 1; i > 0; i--) {
            int j = rng.Next(i + 1);
            Friend_data tmp = friends[i];
            friends[i] = friends[j];
            friends[j] = tmp;
        }
        

        List<Npc_proactive_actions> npcActionFiltered = new List<Npc_proactive_actions>();
        for (int i = 0; i < friends.Count; i++){
            
            if(friends[i] == null){
                continue;
            }
            Friend_data friend = friends[i];
            // A fresh roll of 0 to 99 is made for each friend. A row qualifies only if its
            // Probablility is at least the roll, so a value of 30 passes 31 of 100 rolls.
            int probability = Random.Range(0, 100);
            // The relation is matched by enum member name against each row's Relation string.
            string friendRel = ((FriendData.EFriendRelation)(int) friend.Relation).ToString();
            // For Dating friends, rows with a non-zero Only_not_engaged are excluded.
            if (friend.Relation == (int) FriendData.EFriendRelation.Dating){
                npcActionFiltered = proactivesALL.FindAll(p => p.Relation == friendRel && friend.Affinity >= p.Affinity_min && friend.Affinity <= p.Affinity_max && p.Probablility >= probability && p.Only_not_engaged == 0);
            }else{
                npcActionFiltered = proactivesALL.FindAll(p => p.Relation == friendRel && friend.Affinity >= p.Affinity_min && friend.Affinity <= p.Affinity_max && p.Probablility >= probability);
            }
            
            if( npcActionFiltered.Count > 0){
                // Only the first qualifying action of the first qualifying friend is used; later
                // friends are not examined.
                return new NPCActionPack(friend, npcActionFiltered[0]);
            }
        }
        return null;
    }
    
}
