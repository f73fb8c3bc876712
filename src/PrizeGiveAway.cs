/*
 * Runs an award ceremony. cSetup hides the HUD, pauses game time, settles pending subscriber
 * trophies and dresses the player model in the youtuber's avatar. Once Game.eventLoadingCompleted
 * fires, the host and the player start animating and cControl steps through three host popups
 * before ending the event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrizeGiveAway : PlaceEvent
{
	public Sprite spriteChicaMona;
	public GameObject[] prizes;
    public PlayerCustomizer player;
	public Animator animChicaMona;


	Animator animPlayer;
	/// <summary>
	/// Static index shared across scenes: 0, 1 or 2 picks both the prize object and the ceremony
	/// text.
	/// </summary>
	public static int prize = 0;

	private void OnDestroy()
	{
        StopAllCoroutines();
	}

	private void OnEnable()
	{
        Game.eventLoadingCompleted += Game_eventLoadingCompleted;
	}

	private void OnDisable()
	{
        Game.eventLoadingCompleted -= Game_eventLoadingCompleted;
	}

    private void Game_eventLoadingCompleted()
    {
	
		// The chosen prize object is hidden at the start; cControl plays the prizereward animation
		// later.
		prizes[prize].SetActive(false);
		animPlayer = player.gameObject.GetComponentInChildren<Animator>();
		animPlayer.Play("Idle.anim_stand_idle", 0, 0);
		animChicaMona.Play("speech.anim_publicspeech");
		GetComponent<PlayerSoundManager>().playSound("presentador_chica");

		StartCoroutine(cControl());
    }
    public override IEnumerator cEnd()
    {
		yield return StartCoroutine(base.cEnd());
	}
    public override IEnumerator cSetup()
	{
		UIController.instance.uiGame.EnableHUD(false);
        Debug.Log("Premis setup");

        Game.instance.GetEngine().isTimePaused = true;

		SubscriberTrophies.SetCompletePendingPrized();

        yield return StartCoroutine(player.cCustomize(Engine.Get().youtuber.avatar, null, true));
	}

	IEnumerator cControl()
    {
		UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_presentador_premio_title"), LocaleManager.getLiteral("presentación_premios_1"), spriteChicaMona);
		// Each popup is followed by cWaitForSeconds(10) before the next one replaces it.
		yield return cWaitForSeconds(10);
		string msg = string.Empty;
		// A value of 0 maps to the 100k text, 1 to the 1M text, and any other value to the 10M
		// text.
		if (prize == 0)
			msg = "presentación_premios_2_100k";
		else if (prize == 1)
			msg = "presentación_premios_2_1M";
		else
			msg = "presentación_premios_2_10M";
		UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_presentador_premio_title"), LocaleManager.getLiteral(msg, "name", Engine.Get().youtuber.name), spriteChicaMona);
        yield return cWaitForSeconds(10);
		animPlayer.Play("prizereward");
        SoundManager.playSound("applause",0);
        UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_presentador_premio_title"), LocaleManager.getLiteral("presentación_premio_100k_3"), spriteChicaMona);
        yield return cWaitForSeconds(10);

		yield return StartCoroutine(cEnd());
	}

    public override void Update()
    {
		if (Game.instance == null)
			return;
        if (Game.instance.loading || !Game.instance.loaded)
            return;
	}
}
