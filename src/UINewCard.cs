/*
 * A screen that shows one card per card box, up to the number of boxes, and rewards whichever card
 * the player picks. In fills the boxes and subscribes the HUD-option and cancel input. Picking a
 * card rewards it in the savegame, hides the other boxes and disables every button. After one
 * second, OnButtonOk closes the screen and opens another card popup if new cards are available at
 * the youtuber's main level.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class UINewCard : UIGenericScreen
{
	
	public Text textTitle;
	public UICardBox[] cardBoxes;
	public DAO.Action_cards cards;

	public override void OnDisable()
	{
		base.OnDisable();
		InputEventManager.OnHUDOption -= OnHUDOption;
		InputEventManager.OnCancel -= OnButtonCancel;
	}

	
	protected override void FillData()
	{
		Animator anim=GetComponent<Animator>();
		if (anim.isInitialized == true)
		{
			anim.SetTrigger("showcard");
		}
		
		textTitle.text = LocaleManager.getLiteral("_new_card_awarded")+"\n"+LocaleManager.getLiteral("_escoge_carta_reaccion");
		
		for (int i = 0; i < cardBoxes.Length; ++i)
		{
			
			if (i < cards.Count)
			{
				// Copied into a local so each delegate captures its own box index rather than the
				// shared loop variable.
				int index_card = i;
				cardBoxes[i].gameObject.SetActive(true);
				cardBoxes[i].Fill(cards[i], delegate {

					CardsDAO.rewardCard(Engine.GetSavegame(), cardBoxes[index_card].card.Id, true, false);
									
					for (int j = 0; j < cardBoxes.Length; ++j)
					{										
						if( j != index_card ) cardBoxes[j].gameObject.SetActive(false);
						cardBoxes[j].transform.GetComponent<UnityEngine.UI.Button>().interactable = false;
					}

					cardBoxes[index_card].AnimAddCard();					
					Invoke("OnButtonOk",1f);
					

				}, false, true);
			}
			else
			{
				cardBoxes[i].gameObject.SetActive(false);
			}
		}
	}

	
	public override void In(UIGenericScreen.delegate_InFinished callback = null)
	{
		base.In(callback);
		FillData();
	


		InputEventManager.OnHUDOption += OnHUDOption;
		InputEventManager.OnCancel += OnButtonCancel;

		if (callback != null)
		{
			callback();
		}
	}
	
	public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
	{
		base.Out();
		// OnHUDOption stays subscribed until OnDisable.
		InputEventManager.OnCancel -= OnButtonCancel;
		if (callback != null)
		{
			callback();
		}
	}
	
	public void OnButtonOk()
	{
		Out();
		
		// Chains popups: each pick is followed by another check for new cards at the current main
		// level.
		DAO.Action_cards cards_getter= CardsDAO.getNewCardsIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 3);
		if (cards_getter.Count > 0)
		{
			UIController.instance.ShowPopupNewCard(cards_getter);
		}
	}

	public void OnHUDOption(UIGame.HUDOptions op)
	{
		if (op == UIGame.HUDOptions.Cards)
		{
			OnButtonCancel();
		}
	}

	public void OnButtonCancel()
	{
		if (UIController.instance.uiGame.fromMenuHud)
			UIController.instance.uiGame.ShowBoxOptions();
		Out();
	}
	
	/// <summary>
	/// Counts down only while the game is unpaused, then closes; paused frames don't reduce t.
	/// </summary>
	IEnumerator cWaitAndClose( float seconds )
	{
		float t = seconds;
		while( t>= 0 )
		{
			if( Game.instance.GetEngine().game_paused )
			{
				yield return null;
			}
			else
			{
				t -= Time.deltaTime;
			}
			yield return null;
		}
		Out();
	}
}
