/*
 * Runs the timed tweet action. On entry it reads the tweet literal and motivation from the current
 * order, puts a phone prefab in the character's left hand, opens the tweet box and moves the
 * youtuber into Tweeting. OnUpdate advances a progress value, either on real seconds or on the
 * game-day clock. When the time is up it returns the youtuber and player to idle and calls
 * publishtweet. publishtweet checks the last day's own posts for the same translated text, adjusts
 * channel moral, and stores the new post.
 */
using System;
using UnityEngine;
using DAO;

public class PlayerTweetState : BasePlayerState
{
	public struct StateData
	{
		public string literal;
		public long motivacion;
	}
	
	bool _once;

	StateData TweetData;

	/// <summary>
	/// Duration as a fraction of a game day; OnEnterState overrides it from balance data when that
	/// value is set.
	/// </summary>
	float tweet_response_time = 0.2f;//un 20% de un día

	float init_time;
	float end_time;

	float aux_time;

	GameObject Instancia_movil;

	/// <summary>
	/// Chosen once on entry; when true, the action is timed in real seconds instead of on the
	/// game-day clock.
	/// </summary>
	bool IgnoreGameDeltaTime;
    public PlayerTweetState(PlayerStateManager m) : base(m) { }
	
	public override void OnEnterState()
	{
		_once = false;
		TweetData = manager.currentOrderQueue.tweetStatedata;

		// Only a walk animation that has finished its transition is swapped for idle; a walk still
		// blending is left alone.
		if(manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("walk") && !manager.root_animator_player.IsInTransition(0))
		{
			manager.AnimatorSetTrigger("idle");
		}

		if(DAOExcel.Game_balance.socialmedia_tweet_time_seconds != null)
		{
            // Converts seconds into day units, e.g. 48 seconds with 240 seconds per day gives 0.2
            // days.
            tweet_response_time = ((float)DAOExcel.Game_balance.socialmedia_tweet_time_seconds.Value / Engine.Get().seconds_per_day);
		}

		manager.SetStatePercentage(0);

		// With days longer than 120 seconds, or outside the house, the action runs for 10 real
		// seconds from zero; otherwise it ends tweet_response_time days after the current day.
		IgnoreGameDeltaTime = (Game.instance.GetEngine().seconds_per_day > 120 || Loader.IsInHouse() == false);
		
		if(IgnoreGameDeltaTime)
		{
			init_time = 0;
			aux_time = 0;
			end_time = 10;
            
		}else{
			init_time = Game.instance.GetEngine().current_day;
			aux_time = Game.instance.GetEngine().current_day;
			end_time = init_time + tweet_response_time;
            
		}

		manager.AnimatorSetBool("play_mobile", true);
		manager.AnimatorSetTrigger("mobile_in");

		// Ownership is checked Samsung, then Blackberry, then Iphone, so the first owned one wins,
		// with Nokia as the fallback.
		TechnologyDAO.EMobiles tMobile = TechnologyDAO.EMobiles.Nokia;

		if(TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Samsung))
		{
			tMobile = TechnologyDAO.EMobiles.Samsung;
		}
		else if(TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry))
		{
			tMobile = TechnologyDAO.EMobiles.Blackberry;
		}
		else if(TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Iphone))
		{
			tMobile = TechnologyDAO.EMobiles.Iphone;
		}

		GameObject smartphone_asset = null;
		switch(tMobile)
		{
		case TechnologyDAO.EMobiles.Nokia:
			Debug.Log("Nokia");
			smartphone_asset = Resources.Load<GameObject>("PC_PARTS/MOBILE/MOBILE_0");
			break;
		case TechnologyDAO.EMobiles.Samsung:
			Debug.Log("Samsung");
			smartphone_asset = Resources.Load<GameObject>("PC_PARTS/MOBILE/MOBILE_3");
			break;
		case TechnologyDAO.EMobiles.Blackberry:
			Debug.Log("BlackBerry");
			smartphone_asset = Resources.Load<GameObject>("PC_PARTS/MOBILE/MOBILE_1");
			break;
		case TechnologyDAO.EMobiles.Iphone:
			Debug.Log("Iphone");
			smartphone_asset = Resources.Load<GameObject>("PC_PARTS/MOBILE/MOBILE_2");
			break;
		}
		
		Instancia_movil = GameObject.Instantiate(smartphone_asset);

		// The phone is parented to the left hand bone with its local transform reset, so it sits
		// at the bone's origin and follows the hand animation.
		Instancia_movil.transform.SetParent(manager.customizer.smc.root.GetComponent<BipedBones>().handBoneL);
		Instancia_movil.transform.localPosition = Vector3.zero;
		Instancia_movil.transform.localRotation = Quaternion.identity;
		Instancia_movil.transform.localScale = Vector3.one;


			// The box receives the day-fraction duration tweet_response_time in both timing modes.
			UISpawner.showTweetBox(LocaleManager.getLiteral("_ui_tweet"),Game.instance.player[0],tweet_response_time);

		Debug.Log("jump to tweeting!!!!!!");
		
		manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Tweeting);
		
		manager.youtuber.JumpState(YoutuberController.YoutuberAction.Tweeting);
	}
	
	public override void OnExitState()
	{
		Debug.Log("saliendo");
		EventHideBar ev = new EventHideBar();
		EventMessagingManager.TriggerEvent(ev);

		manager.AnimatorSetBool("play_mobile", false);
		manager.AnimatorSetTrigger("mobile_out");

		GameObject.Destroy(Instancia_movil);
	}
	
	public override void OnUpdate()
	{
		bool time_end = false;

		if(IgnoreGameDeltaTime)
		{
			aux_time+= Time.deltaTime;
			manager.SetStatePercentage(aux_time/end_time);
			if(aux_time>=end_time)
			{
				time_end = true;
			}
		}else{
			// Progress is elapsed days over the span, e.g. start 3.0, end 3.2 and now 3.1 gives
			// 0.5; this branch ends only once the day passes end_time, while the real-time branch
			// ends on reaching it.
			aux_time = Game.instance.GetEngine().current_day;
			manager.SetStatePercentage((aux_time-init_time)/(end_time-init_time));	
			if(aux_time > end_time)
			{
				time_end = true;
			}
		}

		// The youtuber and player are returned to idle and the action cancelled before the post is
		// written.
		if(time_end)
		{
			Debug.Log("Publicando Tweet");
			manager.youtuber.JumpState(YoutuberController.YoutuberAction.Idle);
			
			manager.ChangeState(EPlayerStates.PS_Idle);
			
			Game.instance.player[0].CancelCurrentAction();
			publishtweet();
		}

		// Independently of the timer, once this youtuber's action reads Idle, the first player is
		// sent to idle.
		if(manager.youtuber.action == YoutuberController.YoutuberAction.Idle)
		{
			Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
		}
		
	}

	void publishtweet()
	{
		Social_networks list_tweets = new Social_networks();
		// Loads this savegame's own posts dated within the last game day, which are used to find
		// repeats.
		list_tweets.FillData(
			o=>
				o.Id_savegame== Engine.GetSavegame() &&
				o.Date > Engine.Get().current_day -1 &&
				o.Type==(int)YoutubersEnums.Socialmedia_Type.own
		);

		//Cojo los tweets que he posteado en los últimos 24h y miro si alguno tiene el mismo mensaje
		bool tweet_repetido = false;

		// With the query above, on day 10.4 only rows dated after 9.4 are scanned; any match sets
		// the flag.
		for(var i = 0; i < list_tweets.Count; i ++)
		{
			// The stored Message is compared with the translated literal, matching how the new row is
			// saved with the translated text.
			if(list_tweets[i].Message.CompareTo(LocaleManager.getLiteral(TweetData.literal))==0)
			{
				tweet_repetido = true;
				
			}
		}

		string tweet_description = LocaleManager.getLiteral(TweetData.literal);

		//IF he tuiteado el mismo mensaje restamos motivacion.
		if(!tweet_repetido)
		{
			Channel channel = ChannelDAO.getChannel();
			ChannelDAO.UpdateMoral(channel, 0f, TweetData.motivacion, 0f, true);
		}
		else
		{
			Channel channel = ChannelDAO.getChannel();
			ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.repeat, 1f);
		}	
		
		// The post is stored with the translated text, and that text is what later repeat checks
		// compare against.
		Social_network mytweet = Game.instance.GetEngine().socialNetworkDAO.CreateNewRow(Game.instance.GetEngine().youtuber.GetID(),tweet_description,null,0,YoutubersEnums.Socialmedia_Type.own);
		
		// Posting completes the wall-post tutorial step.
		Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Muro);
	}
}
