/*
 * Offers the player a paid guest cooking video on another youtuber's cooking channel, then pays
 * out when the player comes back home. CheckCreateNewEvent reacts to video end or publish events
 * inside the house. It keeps the day for the next offer in the shared static nextStory, and once
 * that day has passed it asks the story factory to create a story from a matching definition.
 * CreateStory picks a channel, fills and saves the data record, and shows an accept or cancel
 * popup. Accepting queues an outside-video order; CheckCompleteStory ends the story on the
 * player's own EnterHouse event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class StoryMakeVideoCocinaOutside : Story
{
   const float MIN_REWARD = 50;
   /// <summary>
   /// Day after which a new story may be created; any value at or below zero means no day is
   /// scheduled yet.
   /// </summary>
   private static float nextStory = -1;

   public StoryMakeVideoCocinaOutside()
   {
   }
   public override void GenerateFirstTime(Story_data story_type, float duration)
   {
      // The record is built only once, so a story already holding loaded data keeps it; Id_channel
      // stays unset when the player has no channel.
      if (data == null)
      {         
         data = new global::DAO.Story();
         data.Type = story_type.Id;
         data.Id_savegame = Engine.GetSavegame();

         Channel ch = ChannelDAO.getChannel();
         if (ch != null)
            data.Id_channel = ch.Id;
         
         data.Save();
      }
   }

   public override void CreateStory(global::DAO.Story_data story_type, float duration, bool cheatMode = false)
   {      
      // Nothing is created unless this talent is unlocked and commissions are accessible.
      if (!Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.ChefInvitado))
         return;

		if (!Engine.Get().narrativa.CanAccessEncargos()) return;

		Channel ch = null;
		// Reuses the cooking channel of the youtuber already stored in the record; otherwise it
		// picks a random cooking channel, and aborts if none exists.
		if (data != null)
			ch = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina, data.Id_youtuber);
		if (ch == null) // Channel can come from data.Id_youtuber, or needs to be randomly generated
		{
			ch = ChannelDAO.GetRandomChannel(ChannelDAO.ChannelType.Cocina);
			if (ch == null)
			{
				Debug.LogError("Trying to generate a StoryMakeVideoCocinaOutside story, but no cocina hannels where found");
				return;
			}
		}

      // Must run before the fields below are written, because data may still be null here.
      GenerateFirstTime(story_type, duration);
      YoutuberController youtuber = YoutuberDAO.GetYoutuberController(ch.Id_youtuber);

      // It must be created here because the creation fields depends on a variable that is updated in engine thread.
      if (data.Id_youtuber <= 0)
      {
         // Id_youtuber at or below zero marks a fresh record; reloaded stories keep their stored
         // rewards.
         data.Creation_date = Engine.Get().current_day;
         data.Id_youtuber = youtuber.GetID();

         data.Experience = GetReward();

         // Example: youtuber level 4 gives 5 * 4 * 5 = 100.
         data.Money = 5 * Engine.Get().youtuber.GetLevel() * 5;
         data.Complete = 0;
      }

      if (duration < 0)
         duration = story_type.Duration;

      // Adds the duration plus the rest of the current day: day 10.3 with duration 2 gives 10.3 +
      // 2 + 0.7 = 13.0, while a whole day 10 gives 13.
      data.Finish_date = Engine.Get().current_day + duration + (1 - (Engine.Get().current_day % 1));

      string textTitle = string.Empty;
      string textcontent = string.Empty;

      textTitle = LocaleManager.getLiteral("story_make_cocina_outside_title");
      textcontent = LocaleManager.getLiteral("story_make_cocina_outside", "player_name", Engine.Get().youtuber.name);

		// The popup waits for the youtuber's photo; accepting opens the mission brief, and
		// cancelling deletes the record.
		Game.instance.youtubeGen.GetPhoto(youtuber, new GenerateYoutubers.OnComplete((m, o) =>
         {
            UIController.instance.ShowGenericPopupBi(textTitle, textcontent, m, new UIGenericPopup.delegate_Result((ok) =>
               {
                  if (ok)// Accepta
                  {
                     UIController.instance.ShowMissionBrief(this);
                  }
                  else // Cancela
                  {
                     CancelStory();
                  }
               }));
         }));      
   }

   public override void AcceptStory()
   {
      base.AcceptStory();

      // Targets the first TDoor found among the game objects.
      OrderQueue o = new OrderQueue(EOrderActions.OA_VideoOutside, Game.instance.player[0], Game.instance.tObjects.Find(s => s is TDoor));

      Game.instance.player[0].EnqueueAction(o);
      data.Save();
      Engine.Get().storyFactory.AcceptStory(this);
   }

   public override void CancelStory()
   {
      // Deleting the saved record drops the story entirely.
      data.Delete();
   }

   public override void UpdateStory()
   {
   }

   public override bool CheckCompleteStory(Story.StoryEvent eventTrigger, System.Object refObject, ref bool isSuccess)
   {
      // Any failed check returns false and leaves the story open.
      if (eventTrigger != Story.StoryEvent.EnterHouse)
         return false;

      if (!Loader.IsInHouse())
         return false;

      // No comprovar que iteracciones hacen, solo el que haya entrado.
      if (!(refObject is PlayerStateManager))
         return false;

      PlayerStateManager p = (PlayerStateManager)refObject;


      // Only the player's own youtuber entering the house completes the story.
      if (p.youtuberID != Engine.Get().youtuber.GetID())
         return false;

      data.Complete = 1;
      data.Save();

      string textTitle = string.Empty;
      string textcontent = string.Empty;

      textTitle = LocaleManager.getLiteral("story_make_cocina_outside_title");

      Channel chOtherUser = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina, data.Id_youtuber);
      Channel chPlayer = ChannelDAO.getChannel(ChannelDAO.ChannelType.Cocina);

      // Random value from -100 up to 10, shown only in the text when either channel is missing; no
      // subscribers are applied then.
      int subs = UnityEngine.Random.Range(-100, +10);

      if (chOtherUser != null && chPlayer != null)
      {
         // Example: 50,000 against 10,000 subscribers gives 4,000, scaled to 2,400–5,600; a
         // smaller guest channel gives a loss, floored at -10,000.
         subs = (int)((chOtherUser.Subscribers - chPlayer.Subscribers) * 0.1f);
         subs = (int)(subs * UnityEngine.Random.Range(0.6f, 1.4f));
         subs = Mathf.Max(-10000, subs);

         ChannelDAO.IncreaseChannelSubscribers(chPlayer, subs);
         ChannelDAO.checkChannelScores(chPlayer);
      }

      Dictionary<string, string> dic = new Dictionary<string, string>();
      dic.Add("money", LocaleManager.formatMoney(data.Money));
      dic.Add("subs", LocaleManager.formatNumber(subs));

      textcontent = LocaleManager.getLiteral("story_make_cocina_outside_complete", dic);

      YoutuberController youtuber = YoutuberDAO.GetYoutuberController((int)data.Id_youtuber);

      // Money is paid at once; the card check and experience run only when the popup closes,
      // whichever button is pressed.
      Game.instance.GetEngine().AddMoney(data.Money);

      UIController.instance.ShowGenericPopupHomoYoutuber(textTitle, textcontent, youtuber, new UIGenericPopup.delegate_Result((ok) =>
      {
         // Comprobar si debe dar una carta:
         CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
         Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
      }));

      // Reaching here always finishes the story as a success.
      _finished = true;
      isSuccess = true;
      _success = isSuccess;

      return _finished;
   }

   public override void SaveStory()
   {
   }

   public override void LoadStory(DAO.Story s)
   {
      base.LoadStory(s);
      data = s;
   }

   public override string GetBrief()
   {
      return LocaleManager.getLiteral("story_video_outside_agenda_brief");
   }

   public override string GetAgendaTitle()
   {
      return LocaleManager.getLiteral("story_video_outside_agenda");
   }

   public static void CheckCreateNewEvent(Story.StoryEvent eventTrigger, float current_day)
   {
      if (!Loader.IsInHouse())
         return;

      if (eventTrigger != Story.StoryEvent.VideoEnd && eventTrigger != Story.StoryEvent.VideoPublish)
         return;

      if (!Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Capitulos))
         return;

      // The first qualifying event only schedules a day; creation happens on a later event after
      // that day.
      if (nextStory <= 0)
      {
         // Lerp clamps the level fraction: level 15 gives 4.5, so the offer comes 11.5 to 16.5
         // days later; level 30 or above gives 6.
         float val = Mathf.Lerp(3.0f, 6.0f, Engine.Get().youtuber.GetLevel() / 30.0f);
         nextStory = current_day + UnityEngine.Random.Range(7f, 12f) + val;
      }
      else if (Loader.IsInHouse() && Game.instance.player[0] != null && Game.instance.player[0].gameObject.activeInHierarchy && current_day > nextStory)
      {
         // Cogemos todas las stories que el player ha completado ya.
         Storys storys = new Storys();
         storys.GetAll();

         List<long> stids = new List<long>();
         foreach(DAO.Story o in storys)
         {
            stids.Add(o.Type);
         }

         Story_datas st_datas = new Story_datas();
         // Keeps MakeVideoCocinaOutside definitions that can repeat or whose type has no saved
         // story yet.
         st_datas.FillData(o => ((o.Can_repeat == 0 && stids.Contains(o.Id) == false) || o.Can_repeat == 1) && o.Name == "MakeVideoCocinaOutside");

         if (st_datas != null && st_datas.Count > 0)
         {
            global::DAO.Story_data data = st_datas[UnityEngine.Random.Range(0, st_datas.Count)]; 
            Engine.Get().storyFactory.createStory(data);
         }
         
         // Resetting makes the next event schedule a new day, whether or not a story was created.
         nextStory = -1;
      }
   }
}
