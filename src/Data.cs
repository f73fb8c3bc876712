/*
 * Keeps one relationship record per other youtuber for the current savegame and moves each record
 * up and down a ladder of relations. The records are loaded once into a shared cached list. Level
 * rises through IncreaseLevel until it reaches the threshold that GetNextLevel gives for the
 * current relation, and the caller then steps up with IncreaseRelation. The daily decay and
 * DecrementRelationLevel lower Level, and a negative Level leads to DecreaseRelation. Each
 * relation change saves the record and queues a notification inside a photo callback, and may
 * reward cards, unlock achievements or restart the collaborators coroutine. FoodData is a separate
 * serializable holder of food item values.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class FriendData
{

    /// <summary>
    /// Lazily filled cache behind FriendsALL. Null means not yet loaded.
    /// </summary>
    private static DAO.Friend_datas _private_friendsALL = null;
    /// <summary>
    /// Every query and mutation in this class goes through this list, so callers share the same
    /// record objects. The list is filled only once, so after the savegame changes it still holds
    /// the previous savegame's rows until InitFriendsAll clears it.
    /// </summary>
    private static List<Friend_data> FriendsALL
    {
        get
        {
            if (_private_friendsALL == null)
            {
                _private_friendsALL = new Friend_datas();
                // Only rows whose Id_savegame equals the current savegame are loaded.
                _private_friendsALL.FillData(o => o.Id_savegame == Engine.GetSavegame());
            }
            return _private_friendsALL;
        }
    }

    public static void InitFriendsAll()
    {
        // Clearing the field makes the next FriendsALL access reload from storage. Records that
        // callers already hold are not part of the reloaded list.
        _private_friendsALL = null;
    }

    /// <summary>
    /// Creates an Unknown record with Level 0 for youtuber id. Factor 1 means IncreaseLevel adds
    /// deltaInc unchanged.
    /// </summary>
    public static Friend_data NewFriendData(int id)
    {
        Friend_data result = new Friend_data();
        result.Level = 0; // Desconocido cuando empieza el juego
        result.Relation = 0; // Desconocido cuando empieza el juego
        result.Factor = 1;
        result.Youtuber = id;
        result.Id_savegame = Engine.GetSavegame();
        // Unity's integer Random.Range excludes its maximum, so Affinity starts between 10 and 49.
        result.Affinity = Random.Range(10, 50);
        result.Orders_failed = 0;

        // Added to the cache as well as saved, so later lookups in this session see it without
        // reloading. The cache is filled before the save, else its first fill would hold the row twice.
        FriendsALL.Add(result);

        result.Save();

        return result;
    }

    /// <summary>
    /// Each call adds one new record per youtuber returned by GetOtherYoutubers, without looking
    /// for an existing record for that youtuber.
    /// </summary>
    public static void CreateInitialRelations()
    {
        // crear resgistro por cada entrada de youtubers que encontremos (excluir el mio claro)
        List<Youtuber> youtubers = YoutuberDAO.GetOtherYoutubers();
        foreach (Youtuber youtuber in youtubers)
        {
            NewFriendData((int)youtuber.Id);
        }
    }

    /// <summary>
    /// Turns up to numNewRelations Unknown records into relationType, saves each one and creates a
    /// follower for each. A count of zero or less does nothing. The walk through the candidates is
    /// pseudo-random: with 4 candidates left after removing index 3, the next index is (3*7+13)%4 =
    /// 2. RemoveAt only drops a record from the local candidate list, and the cached record keeps
    /// its new relation.
    /// </summary>
    public static void CreateRandomRelations(int numNewRelations, EFriendRelation relationType)
    {
        List<Friend_data> unknownFriends = FindFriends(EFriendRelation.Unknown);

        //se randomiza el index de la posicion inicial ( este index es en el array unknownFriends, no del youtuber)
        int index = unknownFriends.Count > 0 ? Random.Range(2, 99999) % unknownFriends.Count : 0;

        //cogemos un % de los amigos desconocidos y generamos para estos amigos el tipo de relacion que se nos indica.
        while (numNewRelations > 0)
        {
            // si ya no hay amigos disponibles terminamos
            if (unknownFriends.Count <= 0)
            {
                // The loop ends early when the Unknown records run out, so fewer relations than
                // requested can be created.
                numNewRelations = 0;
                break;
            }

            // si hay se toma un indice cualquiera ( relativo a unknownFriends) y se le genera le relacion
            unknownFriends[index].Relation = (long)relationType;
            // The integer range excludes 45, so the starting Level is 15 to 44.
            unknownFriends[index].Level = Random.Range(15, 45);
            unknownFriends[index].Id_savegame = Engine.GetSavegame();
            // Relation types without a case, such as Colaborator or Dating, leave Affinity
            // unchanged. A Hater starting from the 10–49 range ends between -10 and 29.
            switch (relationType)
            {
                case EFriendRelation.Someone:
                    unknownFriends[index].Affinity += 10;
                    break;
                case EFriendRelation.Friend:
                    unknownFriends[index].Affinity += 20;
                    break;
                case EFriendRelation.More_than_friends:
                    unknownFriends[index].Affinity += 25;
                    break;
                case EFriendRelation.Hater:
                    unknownFriends[index].Affinity -= 20;
                    break;
            }
            unknownFriends[index].Save();
  
            // The new follower is keyed by the youtuber id, as in IncreaseLevel.
            Game.instance.GetEngine().socialNetworkDAO.CreateNewFollower((int)unknownFriends[index].Youtuber);

            // ahora retiramos esta entrada de unknownFriends
            unknownFriends.RemoveAt(index);
            //y decrementamos el numero de elementos
            numNewRelations--;

            // como simple randomizador de final haremos que el indice actual sea una funcion pseudo aleatoria de el mismo
            index = unknownFriends.Count > 0 ? ((index * 7) + 13) % unknownFriends.Count : 0;

        }
    }

    /// <summary>
    /// Returns the Level at which IncreaseLevel reports that the record is ready to move up.
    /// Married has no branch of its own and falls into the final else, so its threshold is 1000.
    /// Hater gets 100.
    /// </summary>
    public static float GetNextLevel(Friend_data fd)
    {
        float result = 0;

        if (fd.Relation == (int)EFriendRelation.Hater)
            result = 100; // estado hater nos saca del concepto de levels
        else if (fd.Relation == (int)EFriendRelation.Unknown)
            result = 10;
        else if (fd.Relation == (int)EFriendRelation.Someone)
            result = 50;
        else if (fd.Relation == (int)EFriendRelation.Friend)
            result = 100;
        else if (fd.Relation == (int)EFriendRelation.More_than_friends)
            result = 200;
        else if (fd.Relation == (int)EFriendRelation.Colaborator)
            result = 300;
        else if (fd.Relation == (int)EFriendRelation.Dating)
            result = 400;
        else if (fd.Relation == (int)EFriendRelation.Engaged)
            result = 500;
        else
            result = 1000; // premuerte limbo
        return result;
    }

    /// <summary>
    /// Adds deltaInc*Factor to Level and returns true once Level reaches the threshold of the
    /// current relation. It never changes Relation itself; the caller decides whether to call
    /// IncreaseRelation. Example: a Friend with Level 90, deltaInc 8 and Factor 1.5 reaches 102,
    /// which is capped to 100, and the call returns true. With autoSave false, the caller has to
    /// save.
    /// </summary>
    public static bool IncreaseLevel(Friend_data fd, float deltaInc, bool autoSave = true)
    {
        //si no hay follower de redes lo hacemos ya
        if (Game.instance.GetEngine().socialNetworkDAO.friendList.Find(f => f.youtuber.GetID() == (int)fd.Youtuber) == null)
        {
            // The follower is created whether or not an eventController exists. AddNewFriend is
            // called only while a party, inside or outside, is running.
            if (Game.instance.GetEngine().eventController != null)
            {
                if (Game.instance.isParty || Game.instance.isPartyOutside)
                    Game.instance.GetEngine().eventController.AddNewFriend((int)fd.Youtuber);
            }

            Game.instance.GetEngine().socialNetworkDAO.CreateNewFollower((int)fd.Youtuber);
        }

        if (fd.Level < 0)//Esto es para ajustar unos datos que me salieron mal en el excel
            fd.Level = 0;
        fd.Level += (deltaInc * fd.Factor);
        float need = GetNextLevel(fd);
        if (fd.Level >= need)
        {
            // The surplus above the threshold is dropped, not carried into the next relation.
            fd.Level = need;

            if (autoSave)
                fd.Save();
            return true;
        }
        if (autoSave)
            fd.Save();
        return false;
    }

    /// <summary>
    /// Moves the record one step up the ladder. The dating flag only matters for a Friend: it leads
    /// to More_than_friends when true and to Colaborator when false. A Hater goes back to Unknown.
    /// A Married record matches no branch, so its relation stays the same, but Level is still reset
    /// and the notifications still fire.
    /// </summary>
    public static void IncreaseRelation(Friend_data fd, bool dating = true)
    {
        // This fires before the relation changes.
        PlayerStateManager.OnEvent_event_IncreasedRelation((int)fd.Youtuber);
        // The previous relation is captured so that the log and the notification can show the
        // change from one relation to the next.
        EFriendRelation previousRelation = (EFriendRelation)fd.Relation;

        if (fd.Relation == (long)EFriendRelation.Unknown)
            fd.Relation = (long)EFriendRelation.Someone;
        else if (fd.Relation == (long)EFriendRelation.Someone)
        {
            fd.Relation = (long)EFriendRelation.Friend;
            CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 20, "CardFriend");
        }
        else if (fd.Relation == (long)EFriendRelation.Friend && dating)
        {
            fd.Relation = (long)EFriendRelation.More_than_friends;
            CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardMoreThanFriend");
        }
        else if (fd.Relation == (long)EFriendRelation.Friend && !dating)
        {
            fd.Relation = (long)EFriendRelation.Colaborator;
            fd.Level = GetNextLevel(fd) * 0.5f;
        }
        else if (fd.Relation == (long)EFriendRelation.More_than_friends)
        {
            fd.Relation = (long)EFriendRelation.Dating;
            CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 60, "CardDating");
            Logros.Unlock(Logros.LogroID.ACH_AMOR);
        }
        else if (fd.Relation == (long)EFriendRelation.Dating)
        {
            fd.Relation = (long)EFriendRelation.Engaged;
            // Engagement schedules the wedding. The agenda row gets the floored current day plus
            // 10 and the floored current day; for example, day 12.7 gives 22 and 12. The event is
            // also queued as incoming.
            DAO.Event _weddingEvent = EventDAO.AddWeddingEvent((int)fd.Youtuber);
            Game.instance.GetEngine().agendaDAO.InsertNewRow(
                (int)Mathf.Floor(Game.instance.GetEngine().current_day) + 10,
                (int)Mathf.Floor(Game.instance.GetEngine().current_day),
                "event_name_wedding",
                YoutubersEnums.AgendaDAORowType.wedding, string.Empty);
            Game.instance.GetEngine().events.AddIncomingEvent(_weddingEvent);
        }
        else if (fd.Relation == (long)EFriendRelation.Hater)
            fd.Relation = (long)EFriendRelation.Unknown;
        else if (fd.Relation == (long)EFriendRelation.Engaged)
        {
            fd.Relation = (long)EFriendRelation.Married;
            fd.Level = GetNextLevel(fd);
            CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 100, "CardMarried");
        }

        EFriendRelation currentRelation = (EFriendRelation)fd.Relation;

        // Within this ladder, the only way to reach Friend is from Someone.
        if (currentRelation == EFriendRelation.Friend)
        {
            PlayerStateManager.OnEvent_event_IncreaseToFriend((int)fd.Youtuber);
        }

        // Level restarts at 10% of the new relation's threshold. For example, a new Friend starts
        // at 100*0.1 = 10, and Married starts at 1000*0.95 = 950 on the next line.
        fd.Level = GetNextLevel(fd) * 0.1f; // si aumentar nivel ver como evolucionamos nivel
        if (fd.Relation == (long)EFriendRelation.Married)
            fd.Level = GetNextLevel(fd) * 0.95f; // si aumentar nivel ver como evolucionamos nivel
        fd.Save();


        // This controller supplies the collaborator stats, the log name and the notification
        // title.
        YoutuberController yc = YoutuberDAO.GetYoutuberController((int)fd.Youtuber);

        // A new collaborator gets hunger and energy set to 100, and the collaborators coroutine is
        // restarted. Initial skills are generated only when the youtuber has none and the channel
        // type is Music or Cocina.
        if (currentRelation == EFriendRelation.Colaborator)
        {
            yc.hunger = 100;
            yc.energy = 100;
            Game.instance.StartCoroutine(Engine.Get().collaborators.Init());
            CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 80, "CardColaborator");
            DAO.Youtuber_skills informationYoutuber = YoutuberSkillDAO.getAllYoutuberSkills(yc.GetID());

            if (informationYoutuber.Count == 0)
            {
                if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music ||
                    Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
                    YoutuberSkillDAO.generatePlayerInitialSkills(yc.data,
                        Engine.GetChannelType());
            }

        }
        else if (currentRelation == EFriendRelation.Friend)
        {
            // The friends objective is advanced by 1 only when the relation becomes Friend.
            Engine.Get().lifeObjectives.CheckObjective("obj_amigos", 1.0f);
        }
        // generar una notificacion al jugador para indicarle que su relacion ha aumentado y con quien (osea dar el nombre del amigo y la imagen de su avatar plus nueva relacion)

        Debug.Log(yc.name + "-> Increase level Relation from " + previousRelation + " to " + currentRelation);

        //pedimos la imagen de perfil  del amigo que a subido de relacion
        Game.instance.youtubeGen.GetPhoto(yc,
            delegate (Sprite s, Object data)
            {
                //y mostramos notificacion emergente de felicitacion con la imagen de su amigo 
                string msg = LocaleManager.getLiteral("_noti_new_relation_" + currentRelation.ToString());
                // The notification is built inside the GetPhoto callback. The message key is built
                // from the enum name, for example "_noti_new_relation_Friend", so renaming an enum
                // member changes the key that is looked up.
                UINotification.Data notification = new UINotification.Data(UINotification.EType.RELATION_CHANGE);
                notification.des = msg;
                notification.sprite = s;
                notification.fromRelation = (int)previousRelation;
                notification.toRelation = (int)currentRelation;
                notification.title = yc.name;
                UIController.instance.uiNotificationsManager.EnqueueNotification(notification);
            });

        // The event label also uses the enum name of the new relation.
        AnalyticsTracker.TrackEvent("FeatureUsage", "FriendRelationIncrease", "Relation_" + currentRelation.ToString());
    }

    /// <summary>
    /// Resets the record to Hater with Level and Affinity at 0, then saves it. The controller is
    /// built directly from the stored youtuber row, and the popup is shown once the photo callback
    /// runs.
    /// </summary>
    public static void BreakMarriedBecauseAlreadyMarriedOther(Friend_data fd)
    {
        fd.Relation = (long)EFriendRelation.Hater;
        fd.Level = 0;
        fd.Affinity = 0;
        fd.Save();

        YoutuberController yc = new YoutuberController();
        yc.Init(YoutuberDAO.GetYoutuber((int)fd.Youtuber));
        Debug.Log(yc.name + "-> Set Relation " + EFriendRelation.Hater.ToString());
        Game.instance.youtubeGen.GetPhoto(yc,
            delegate (Sprite s, Object data)
            {
                UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_double_married_conflict_title"), LocaleManager.getLiteral("_double_married_conflict_msg"), yc);
            });
    }

    // This method is used to force a different relation, outside of the leveling chain
    public static void BreakRelation(Friend_data fd, EFriendRelation newRelation)
    {
        // Sets any relation directly, outside the ladder. The previous relation is read before the
        // overwrite, for the notification and the collaborator check. Level is set to a fixed 20
        // whatever the threshold is; for a Someone that is 40% of 50.
        EFriendRelation previousRelation = (EFriendRelation)fd.Relation;
        fd.Relation = (long)newRelation;
        EFriendRelation currentRelation = (EFriendRelation)fd.Relation;
        fd.Level = 20;
        fd.Affinity = 0;
        fd.Save();

        YoutuberController yc = new YoutuberController();
        yc.Init(YoutuberDAO.GetYoutuber((int)fd.Youtuber));
        Debug.Log(yc.name + "-> Set Relation " + newRelation.ToString());
        Game.instance.youtubeGen.GetPhoto(yc,
            delegate (Sprite s, Object data)
            {
                UINotification.Data notification = new UINotification.Data(UINotification.EType.RELATION_CHANGE);
                notification.des = LocaleManager.getLiteral("_noti_drop_relation_" + currentRelation.ToString());
                notification.sprite = s;
                notification.fromRelation = (int)previousRelation;
                notification.toRelation = (int)currentRelation;
                notification.title = yc.name;
                UIController.instance.uiNotificationsManager.EnqueueNotification(notification);
            });

        // When a collaborator loses that relation, the scene player, if present, is flagged as
        // friend and not collaborator, and the collaborators list is rebuilt.
        if (previousRelation == EFriendRelation.Colaborator)
        {
            PlayerStateManager psm = Game.instance.GetPlayerInSceneWithId((int)fd.Youtuber);
            if (psm != null)
            {
                psm.isFriend = true;
                psm.isCollaborator = false;
            }

            Game.instance.StartCoroutine(Engine.Get().collaborators.Init());
        }

        // The achievement unlocks whenever the forced relation is Hater.
        if (newRelation == FriendData.EFriendRelation.Hater)
        {
            Logros.Unlock(Logros.LogroID.ACH_HATER);
        }
    }

    /// <summary>
    /// Applies the daily decay to every relation except the one with the current chat friend. The
    /// id 0 is used when there is no chat friend. The decay starts at 0.2 and is scaled by the
    /// channel's moral value. ContentDesire above 66 uses the high value, above 33 the mid value,
    /// and anything else the low value. With moral 25 the decay is 0.2*(1-0.25) = 0.15. Without a
    /// channel the decay stays 0.2.
    /// </summary>
    public static void DailyDecreaseRelation()
    {
        Friend_data chatFriend = Engine.Get().youtuber.GetFriendChat();
        long idChat = chatFriend != null ? chatFriend.Youtuber : 0;

        DAO.Channel channel = ChannelDAO.getChannel();
        float decreasef = 0.2f;
        if (channel != null)
        {
            long moral = 100;
            if (channel.ContentDesire > 33f)
            {
                if (channel.ContentDesire > 66f)
                    moral = DAO.DAOExcel.Game_balance.moral_content_friend_high.Value;
                else
                    moral = DAO.DAOExcel.Game_balance.moral_content_friend_mid.Value;
            }
            else
                moral = DAO.DAOExcel.Game_balance.moral_content_friend_low.Value;
            // Dividing by 100.0f keeps the value in floating point. A moral of 100 or more gives
            // no decay, or a negative one.
            decreasef = decreasef * (1.0f - moral / 100.0f);
        }

        // The stored rows of this savegame, apart from the chat friend's, get Orders_failed
        // decremented and Level lowered by the decay.
        DAOExcel.Friend_data.UpdateData(new Friend_dataDAO.UpdateFunction(
            o =>
            {
                o.Orders_failed--;
                o.Level -= decreasef;
            }), o => o.Id_savegame == Engine.GetSavegame() && o.Youtuber != idChat);

        // Any stored Orders_failed that went below zero is set back to 0. This filter has no
        // savegame condition.
        DAOExcel.Friend_data.UpdateData(
            new Friend_dataDAO.UpdateFunction(o => { o.Orders_failed = 0; }),
            o => o.Orders_failed < 0);

        // The same decay is applied to the cached records. In this loop, only records passed to
        // DecreaseRelation are saved.
        for (int i = 0; i < FriendsALL.Count; ++i)
        {
            Friend_data fr = FriendsALL[i];
            EFriendRelation relation = (EFriendRelation)fr.Relation;

            if (idChat == fr.Youtuber)
                continue;

            fr.Level -= decreasef;

            // Unknown, Engaged, Married and Hater are never stepped down by the decay. Example: a
            // Friend at Level 0.1 with a decay of 0.2 reaches -0.1 and drops to Someone, with
            // Level 50*0.9 = 45.
            if (fr.Level < 0 && relation != EFriendRelation.Unknown &&
                relation != EFriendRelation.Engaged && relation != EFriendRelation.Married && relation != EFriendRelation.Hater)
            {
                DecreaseRelation(fr);
            }

            // The cached count is lowered only while positive, so it never goes below zero.
            if (fr.Orders_failed > 0)
                fr.Orders_failed--;
        }
    }

    /// <summary>
    /// Lowers Level by a fraction of the current threshold. Example: a Friend at Level 30 with
    /// percentage 0.5 loses 50, reaches -20 and drops to Someone. Null records and collaborators
    /// are ignored.
    /// </summary>
    public static void DecrementRelationLevel(Friend_data fd, float percentage)
    {
        if (fd == null) return;
        if (fd.Relation == (long)EFriendRelation.Colaborator) return;

        fd.Level -= GetNextLevel(fd) * percentage;
        if (fd.Level < 0)
        {
            fd.Level = 0;
            DecreaseRelation(fd);
        }
        // The record is saved again after DecreaseRelation, which has already saved it once.
        fd.Save();
    }

    /// <summary>
    /// Moves the record one step down. Unknown becomes Hater, Colaborator becomes Friend, and
    /// Married drops straight to More_than_friends, past Engaged and Dating. A Hater matches no
    /// branch and stays Hater. Level is then set to 90% of the new threshold; for example, Dating
    /// drops to More_than_friends with Level 200*0.9 = 180.
    /// </summary>
    public static void DecreaseRelation(Friend_data fd)
    {

        EFriendRelation previousRelation = (EFriendRelation)fd.Relation;

        if (fd.Relation == (long)EFriendRelation.Unknown)
            fd.Relation = (long)EFriendRelation.Hater;
        else if (fd.Relation == (long)EFriendRelation.Someone)
            fd.Relation = (long)EFriendRelation.Unknown;
        else if (fd.Relation == (long)EFriendRelation.Friend)
            fd.Relation = (long)EFriendRelation.Someone;
        else if (fd.Relation == (long)EFriendRelation.More_than_friends)
            fd.Relation = (long)EFriendRelation.Friend;
        else if (fd.Relation == (long)EFriendRelation.Colaborator)
            fd.Relation = (long)EFriendRelation.Friend;
        else if (fd.Relation == (long)EFriendRelation.Dating)
            fd.Relation = (long)EFriendRelation.More_than_friends;
        else if (fd.Relation == (long)EFriendRelation.Engaged)
            fd.Relation = (long)EFriendRelation.Dating;
        else if (fd.Relation == (long)EFriendRelation.Married)
            fd.Relation = (long)EFriendRelation.More_than_friends;
        else
            fd.Level = 0;


        EFriendRelation currentRelation = (EFriendRelation)fd.Relation;
        fd.Level = GetNextLevel(fd) * 0.9f; // si aumentar nivel ver como evolucionamos nivel
        fd.Save();

        YoutuberController yc = YoutuberDAO.GetYoutuberController((int)fd.Youtuber);
        Debug.Log(yc.name + "-> Decrease level Relation from " + previousRelation + " to " + currentRelation);

        Game.instance.youtubeGen.GetPhoto(yc,
            delegate (Sprite s, Object data)
            {
                string msg = LocaleManager.getLiteral("_noti_drop_relation_" + currentRelation.ToString());
                // Dropping from Married uses its own message instead of the per-relation key.
                if (previousRelation == EFriendRelation.Married)
                    msg = LocaleManager.getLiteral("_noti_drop_from_married");
                UINotification.Data notification = new UINotification.Data(UINotification.EType.RELATION_CHANGE);
                notification.des = msg;
                notification.sprite = s;
                notification.fromRelation = (int)previousRelation;
                notification.toRelation = (int)currentRelation;
                notification.title = yc.name;
                UIController.instance.uiNotificationsManager.EnqueueNotification(notification);
            });

        // Same collaborator cleanup as in BreakRelation, so a former collaborator leaves the
        // collaborators list.
        if (previousRelation == EFriendRelation.Colaborator)
        {
            PlayerStateManager psm = Game.instance.GetPlayerInSceneWithId((int)fd.Youtuber);
            if (psm != null)
            {
                psm.isFriend = true;
                psm.isCollaborator = false;
            }

            Game.instance.StartCoroutine(Engine.Get().collaborators.Init());
        }

        // This unlocks whenever the record ends as Hater, including a call on a record that was
        // already Hater.
        if (fd.Relation == (long)EFriendRelation.Hater)
        {
            Logros.Unlock(Logros.LogroID.ACH_HATER);
        }
    }

    public static List<Friend_data> FindFriends()
    {
        // Returns a new list holding the shared cached records, without Hater and Unknown.
        return FriendsALL.FindAll(f => f.Relation != (long)EFriendRelation.Hater && f.Relation != (long)EFriendRelation.Unknown);
    }

    public static List<Friend_data> FindFriends(EFriendRelation onlyRelation)
    {
        // Matches only one relation.
        return FriendsALL.FindAll(f => f.Relation == (int)onlyRelation);
    }

    /// <summary>
    /// Concatenates exact-relation lists in the order Unknown, Someone, Friend, Colaborator,
    /// More_than_friends, Dating, Engaged, Married. The ladder is not the enum order:
    /// More_than_friends returns More_than_friends, Dating, Engaged and Married but not
    /// Colaborator, and Colaborator returns only Colaborator records. Hater is never included, so
    /// passing Hater gives an empty list.
    /// </summary>
    public static List<Friend_data> FindEqualOrBetterThan(EFriendRelation relation)
    {
        List<Friend_data> result = new List<Friend_data>();

        if (relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.Unknown);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }
        if (relation == EFriendRelation.Someone || relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.Someone);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }
        if (relation == EFriendRelation.Friend || relation == EFriendRelation.Someone || relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.Friend);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }
        if (relation == EFriendRelation.Colaborator || relation == EFriendRelation.Friend || relation == EFriendRelation.Someone || relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.Colaborator);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }
        if (relation == EFriendRelation.More_than_friends || relation == EFriendRelation.Friend || relation == EFriendRelation.Someone || relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.More_than_friends);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }
        if (relation == EFriendRelation.Dating || relation == EFriendRelation.More_than_friends || relation == EFriendRelation.Friend || relation == EFriendRelation.Someone || relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.Dating);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }
        if (relation == EFriendRelation.Engaged || relation == EFriendRelation.Dating || relation == EFriendRelation.More_than_friends || relation == EFriendRelation.Friend || relation == EFriendRelation.Someone || relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.Engaged);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }
        if (relation == EFriendRelation.Married || relation == EFriendRelation.Engaged || relation == EFriendRelation.Dating || relation == EFriendRelation.More_than_friends || relation == EFriendRelation.Friend || relation == EFriendRelation.Someone || relation == EFriendRelation.Unknown)
        {
            List<Friend_data> aux = FindFriends(EFriendRelation.Married);
            foreach (Friend_data a in aux)
            {
                result.Add(a);
            }
        }

        return result;
    }

    public static List<Friend_data> GetAll()
    {
        // Returns the cache itself, not a copy, so adding or removing items changes what every
        // other method sees.
        return FriendsALL;
    }

    public static Friend_data GetByYoutuber(int yId)
    {
        // Returns the first record for the youtuber, or null.
        return FriendsALL.Find(f => f.Youtuber == yId);
    }

    public static Friend_data GetRandomFriend()
    {
        // obtener relacion amistad aleatoria que sea distinta a hater, host y novia(o)
        List<Friend_data> friends = FriendsALL.FindAll(f => f.Relation < (long)EFriendRelation.More_than_friends);
        if (friends.Count == 0)
            return null;
        // The integer Random.Range excludes Count, so the index is always valid.
        return friends[Random.Range(0, friends.Count)];
    }

    public static Friend_data GetRandomKnown(long idExclude = 1)
    {
        // obtener relacion amistad aleatoria que sea distinta a hater, host y novia(o)
        List<Friend_data> friends = FriendsALL.FindAll(f => (f.Relation == (int)EFriendRelation.Someone || f.Relation == (int)EFriendRelation.Friend) && f.Youtuber != idExclude);
        if (friends.Count == 0)
            return null;
        return friends[Random.Range(0, friends.Count)];
    }

    public static Friend_data GetRandomKnownOrders()
    {
        // The youtuber returned by Narrativa is kept out of the pick.
        long idYoutuberNarrativa = Narrativa.GetYoutuberController().GetID();

        // obtener relacion amistad aleatoria que sea distinta a hater, host y novia(o)
        List<Friend_data> friends = FriendsALL.FindAll(f => (f.Relation == (int)EFriendRelation.Someone || f.Relation == (int)EFriendRelation.Friend) && f.Orders_failed == 0);
        // Only the first matching record is removed.
        Friend_data narrativaFriend = friends.Find(fr => fr.Youtuber == idYoutuberNarrativa);
        if (narrativaFriend != null)
            friends.Remove(narrativaFriend);
        if (friends.Count == 0)
            return GetRandomKnown(idYoutuberNarrativa);
        return friends[Random.Range(0, friends.Count)];
    }

    public static Friend_data GetRandomGoodFriend()
    {
        // obtener relacion amistad aleatoria que sea distinta a hater, host y novia(o)
        List<Friend_data> friends = FriendsALL.FindAll(f => f.Relation == (int)EFriendRelation.Friend || f.Relation == (int)EFriendRelation.More_than_friends);
        if (friends.Count == 0)
            return null;
        return friends[Random.Range(0, friends.Count)];
    }

    public static string GetName(Friend_data fd)
    {
        // The name is read from the stored youtuber row for this record's id.
        Youtuber y = YoutuberDAO.GetYoutuber((int)fd.Youtuber);
        return y.Name;
    }

    /// <summary>
    /// Relation is stored as the numeric value of this enum, from Unknown = 0 to Married = 8, so
    /// reordering or inserting members changes the meaning of saved records. It would also affect
    /// the &lt; More_than_friends filter and the description array.
    /// </summary>
    public enum EFriendRelation
    {
        Unknown, Someone, Friend, More_than_friends, Colaborator, Dating, Engaged, Hater, Married
    }
    // Older names of the relations, still used by YoutuberController.
    public enum Relations { Neutral = EFriendRelation.Unknown, Boo = EFriendRelation.Someone, Friend = EFriendRelation.Friend, Friend_Hate = EFriendRelation.More_than_friends, Enemy = EFriendRelation.Hater, Novio = EFriendRelation.Dating }

    /// <summary>
    /// There is one entry per EFriendRelation value, in enum order, so (int)relation is a valid
    /// index. A new relation needs a new entry here in the matching position.
    /// </summary>
    public static string[] SFriendRelationDescriptions = new string[9] {
        "_info_icon_indiferente",
        "_info_icon_conocido",
        "_info_icon_amigo",
        "_info_icon_enamorado",
        "_info_icon_colaborador",
        "_info_icon_novio",
        "_info_icon_comprometido",
        "_info_icon_enfadado",
        "_info_icon_casado",
    };

    public enum EFriendContactVia
    {
        Distance, House, Party
    }

    /// <summary>
    /// The explicit values keep each scene's number fixed if members are reordered.
    /// </summary>
    public enum EFriendScene
    {
        Home = 0,
        Cinema = 1,
        Disco = 2,
        Yatch = 3,
        PublicEvent = 4,
        Presentation = 5
    }

    /// <summary>
    /// Members have implicit values, so inserting one shifts the numbers of every member after it.
    /// </summary>
    public enum EFriendActions
    {
        Chat,
        PostMessage,
        FollowFB,
        UnfollowFB,
        AskDate,
        Subscribe,
        Unsubscribe,
        AskSeriousRelation,
        AskEngage,
        AskColaboration,
        StopRelation,
        StopColaboration,
        PostPhoto,
        Gift,
        InviteParty,
        Talk,
        Dance,
        Flirt,
        Kiss,
        ColaborateOneVideo, // Collabora 1 video
        Hug,
        SuperKiss ,
        Interview
    }

}
/// <summary>
/// Marked serializable so that Unity can serialize its public fields.
/// </summary>
[System.Serializable]
public class FoodData
{
    public TYPE type;
    public float price;
    public float hunger_reward;
    public int level;
    public int house;
    public bool motivation;
    public string name;
    public bool endless;

    /// <summary>
    /// Numbering starts at 1, so default(TYPE), which is 0, is not a named member. Later members
    /// count up, so WATER is 11, POCION_VIDA 13, CARAMELO 20 and UVAS 27. Inserting a member shifts
    /// all the values that follow it.
    /// </summary>
    public enum TYPE
    {
        CAFE = 1,
        SANDWICH,
        ENERGETICA,
        REFRESCO,
        HOTDOG,
        ENSALADA,
        BURGUER,
        ESPAGUETIS,
        PIZZA,
        BREAD,
        WATER,
        PANELLETS,

        // recetas Water
        POCION_VIDA,
        SOPA_OCULAR,
        PASTEL_ARANAS,
        SUDOR_BRUJA,
        BILIS_VAMPIRO,
        SORBETE_SESO,
        LAGARTO_ESTOFADO,

        // endless
        CARAMELO,
        GALLETA_GENGIBRE,
        PAVO,
        PONCHE,
        SOPA_GALETS,
        SORBETE,
        TURRON,
        UVAS,
    }

    /// <summary>
    /// The parameter order differs from the field order: the name comes second and _reward fills
    /// hunger_reward. endless is false unless it is passed.
    /// </summary>
    public FoodData(TYPE _type, string _name, float _price, float _reward, bool _motivation, int _level, int _house, bool _endless = false)
    {
        type = _type;
        price = _price;
        hunger_reward = _reward;
        level = _level;
        house = _house;
        motivation = _motivation;
        name = _name;
        endless = _endless;
    }
}
