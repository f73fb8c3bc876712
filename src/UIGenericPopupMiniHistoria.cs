/*
 * Runs a two-stage mini-story popup: first a question panel with two choices, then an answer panel
 * listing the stat changes the choice caused. Show randomly swaps the button labels, and
 * OnButtonOk and OnButtonCancel undo that swap, so callbackResult receives true for the data's OK
 * option. Response takes the story and the outcome, swaps panels, subscribes OK to exit and fills
 * stat boxes in a fixed order. In and Out report showing and closing to the mini-history manager,
 * and In schedules an automatic close after exitTime seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGenericPopupMiniHistoria : UIGenericPopup
{

    public GameObject panelQuestion;
    public  GameObject panelAnswer;

    public Text popupTitle;

    [Header("Pregunta")]
    public Text pregunta;
    public Text textOK;
    public Text textNO;
    public Image sprite;

    [Header("Respuesta")]
    public Image sprite2;
    public Color colorGood;
    public Color colorBad;
    public Text respuesta;
    /// <summary>
    /// Parallel arrays: index cid addresses the same box in cajas, iconos, flechasGood, flechasBad,
    /// cambios and hovers.
    /// </summary>
    public GameObject[] cajas;
    public Image[] iconos;
    public GameObject[] flechasGood;
    public GameObject[] flechasBad;
    public Text[] cambios;
    public Text[] hovers;
    public Animator animator;

    [Header("Respuesta Icons")]
	public Sprite iconMoney;
	public Sprite iconFame;
	public Sprite iconEnergy;
	public Sprite iconHunger;
	public Sprite iconNumSubs;
	public Sprite iconStatusSubs;
	public Sprite iconFriend;
	public Sprite iconItem;

    private float timeToHide;
    private bool alternate_buttons;
    /// <summary>
    /// Seconds before DelayedOut closes the popup; zero or less disables the automatic close.
    /// </summary>
    public float exitTime=15f;

    public void Show(UIGenericPopup.Data _data)
    {
        panelAnswer.SetActive(false);
        panelQuestion.SetActive(true);
        if (_data != null)
        {
            popupTitle.text = _data.title;
            pregunta.text = _data.des;

			// Integer Range excludes the maximum, so this is an even pick between 0 and 1.
			alternate_buttons = UnityEngine.Random.Range (0, 2) != 0 ? true : false;
			if (alternate_buttons)
			{
				textOK.text = _data.textNO;
				textNO.text = _data.textOK;
			}
			else
			{
				textOK.text = _data.textOK;
				textNO.text = _data.textNO;
			}
			
			sprite.sprite = _data.sprite;
            sprite2.sprite = _data.sprite;
            // Kept on the popup so OnButtonOk and OnButtonCancel can invoke it.
            this.callbackResult = _data.callbackResult;
        }
        else
        {
            Debug.LogError("ERROR NULL en el PopupDATA, esto es muy irregular.");
        }

        // When data is null, this passes whatever callback the popup already held.
        In(null, this.callbackResult);
    }

    public override void In(delegate_InFinished callback = null, delegate_Result _callbackResult = null)
    {
        base.In(callback, _callbackResult);
        if (animator != null)
        {
            animator.Play("in", 0, 0);
        }

        // If a mini-history is shown, wait a few seconds before auto closing it
        if (exitTime > 0)
        {
            // Cancelling first keeps a reopened popup from carrying an older timer.
            CancelInvoke("DelayedOut");
            Invoke("DelayedOut", exitTime);
        }

        Engine.Get().miniHistorias.MiniHistoriaShowing();

    }
    public override void Out(delegate_OutFinished callback = null)
    {
        // For mini-histories: Cancel any attempt to auto close the popup, it has been invoked manually or the
        // OnOK input event entered twice
        if (exitTime > 0)
        {
            CancelInvoke("DelayedOut");
        }

        SoundManager.playSound("people_popup_exit");

        base.Out();

        // Removes the OK subscription added in Response.
        InputEventManager.OnOK -= OnButtonExit;
        // Without an animator the object is hidden at once; with one, the out animation plays and
        // the object stays active.
        if (animator != null)
        {
            animator.Play("out", 0, 0);
        }
        else
        {
            gameObject.SetActive(false);
        }

        Engine.Get().miniHistorias.MiniHistoriaClosed();

    }

    void DelayedOut()
    {
        // Goes through OnButtonExit, the same path as pressing OK on the answer panel.
        if (isVisible)
            OnButtonExit();
    }

    public void OnButtonOk()
    {
        if (this.callbackResult != null)
        {
			// With the labels swapped, the OK button shows the data's NO text, so it reports
			// false.
			this.callbackResult.Invoke(alternate_buttons ? false : true);
        }
    }

    public void OnButtonCancel()
    {
        if (this.callbackResult != null)
        {
			// Mirror of OnButtonOk: reports true only when the labels were swapped.
			this.callbackResult.Invoke(alternate_buttons ? true : false);
        }
    }
    public void OnButtonExit()
    {
        Out();
    }
	public void Response(DAO.Mini_historia historia,string text, bool  positive)
	{
        // All boxes are hidden first so entries from an earlier response don't linger.
        panelAnswer.SetActive(true);
        panelQuestion.SetActive(false);
        InputEventManager.OnOK += OnButtonExit;
        
        respuesta.text = text;
        int cid = 0;
        foreach (GameObject caja in cajas)
        {
            caja.SetActive(false);
        }

        // Each change comes from the story's positive or negative column, depending on the
        // outcome.
        long dmoney = (positive ? historia.Money_positivo : historia.Money_negativo);
        long dfama = (positive ? historia.Fama_positivo : historia.Fama_negativo);
        long dcansancio = (positive ? historia.Cansancio_positivo : historia.Cansancio_negativo);
        long dhambre = (positive ? historia.Hambre_positivo : historia.Hambre_negativo);
        long dsuscriptores = (positive ? historia.Subscriptores_positivo : historia.Subscriptores_negativo);
        long dStatusSubscriptores = (positive ? historia.Status_subscriptores_positivo : historia.Status_subscriptores_negativo);

		// En lugar de la relación, pintamos el cambio del amigo
		long dFriendLevelChange = (positive ? historia.Nivel_amigo_positivo : historia.Nivel_amigo_negativo);

        long diteminRec = (positive ? historia.Item_positivo : historia.Item_negativo);

        // EL DINERO
        if (dmoney!=0)
        {
            // Money takes the first box when nonzero, formatted as short money with no decimals.
            cajas[cid].SetActive(true);
            iconos[cid].sprite = iconMoney;
            flechasGood[cid].SetActive(dmoney > 0);
            flechasBad[cid].SetActive(dmoney < 0);
            cambios[cid].color = dmoney > 0 ? colorGood : colorBad;

            cambios[cid].text = LocaleManager.formatMoneyShort((float)dmoney, 0);
            hovers[cid].text = LocaleManager.getLiteral("_ui_job_money");
            cid++;
        }



        // POPULARIDAD
        if (dfama!=0 && cid < cambios.Length)
        {
            // Each later stat takes the next free box only while cid is below cambios.Length; once
            // the boxes run out, the remaining nonzero changes are not shown.
            cajas[cid].SetActive(true);
            iconos[cid].sprite = iconFame;
            flechasGood[cid].SetActive(dfama > 0);
            flechasBad[cid].SetActive(dfama < 0);
            cambios[cid].color = dfama > 0 ? colorGood : colorBad;
            // Fame, energy, hunger and subscriber changes show the number with a percent sign; a
            // change of 12 shows "12%".
            cambios[cid].text = Mathf.RoundToInt(dfama) + "%";
            hovers[cid].text = LocaleManager.getLiteral("_fama");
            cid++;
        }

        // ENERGIA
        if (dcansancio!=0 && cid < cambios.Length)
        {
            cajas[cid].SetActive(true);
            iconos[cid].sprite = iconEnergy;
            flechasGood[cid].SetActive(dcansancio > 0);
            flechasBad[cid].SetActive(dcansancio < 0);
            cambios[cid].color = dcansancio > 0 ? colorGood : colorBad;
            cambios[cid].text = Mathf.RoundToInt(dcansancio) + "%";
            hovers[cid].text = LocaleManager.getLiteral("_stats_dormir");
            cid++;
        }

        // HAMBRE
        if (dhambre!=0 && cid < cambios.Length)
        {
            cajas[cid].SetActive(true);
            iconos[cid].sprite = iconHunger;
            flechasGood[cid].SetActive(dhambre > 0);
            flechasBad[cid].SetActive(dhambre < 0);
            cambios[cid].color = dhambre > 0 ? colorGood : colorBad;
            cambios[cid].text = Mathf.RoundToInt(dhambre) + "%";
            hovers[cid].text = LocaleManager.getLiteral("_stats_hambre");
            cid++;
        }

        // SUSCRIPTORES
        if (dsuscriptores!=0 && cid < cambios.Length)
        {
            cajas[cid].SetActive(true);
            iconos[cid].sprite = iconNumSubs;
            flechasGood[cid].SetActive(dsuscriptores > 0);
            flechasBad[cid].SetActive(dsuscriptores < 0);
            cambios[cid].color = dsuscriptores > 0 ? colorGood : colorBad;
            cambios[cid].text = Mathf.RoundToInt(dsuscriptores) + "%";
            hovers[cid].text = LocaleManager.getLiteral("subscribers");
            cid++;
        }

        // CALIDAD DE SUSCRIPTORES
        if (dStatusSubscriptores!=0 && cid < cambios.Length)
        {
            cajas[cid].SetActive(true);
            iconos[cid].sprite = iconStatusSubs;
            flechasGood[cid].SetActive(dStatusSubscriptores > 0);
            flechasBad[cid].SetActive(dStatusSubscriptores < 0);
            cambios[cid].color = dStatusSubscriptores > 0 ? colorGood : colorBad;
            // Subscriber status shows a plain number, with its hover text taken from ChannelDAO
            // for that modifier.
            cambios[cid].text = dStatusSubscriptores.ToString();
            hovers[cid].text = ChannelDAO.GetStatusStringModifier((int)dStatusSubscriptores);
            cid++;
        }

		// RELACION CON AMIGO
		if (historia.Item == MiniHistorias.Item.Amigo.ToString() && dFriendLevelChange!=0 && cid < cambios.Length)
		{
			// Shown only when the story's Item equals MiniHistorias.Item.Amigo, with hover text
			// from parsing the [item_name] tag against the story.
			cajas[cid].SetActive(true);
			iconos[cid].sprite = iconFriend;
			flechasGood[cid].SetActive(dFriendLevelChange > 0);
			flechasBad[cid].SetActive(dFriendLevelChange < 0);
			cambios[cid].color = dFriendLevelChange > 0 ? colorGood : colorBad;
			cambios[cid].text = dFriendLevelChange.ToString();
			hovers[cid].text = Game.instance.GetEngine().miniHistorias.ParsearTexto("[item_name]", historia);
			cid++;
		}

        // ITEMS
        if (diteminRec!=0 && cid < cambios.Length)
        {
            // Item changes use the same [item_name] hover text.
            cajas[cid].SetActive(true);
            iconos[cid].sprite = iconItem;
            flechasGood[cid].SetActive(diteminRec > 0);
            flechasBad[cid].SetActive(diteminRec < 0);
            cambios[cid].color = diteminRec > 0 ? colorGood : colorBad;
            cambios[cid].text = diteminRec.ToString();
            hovers[cid].text = Game.instance.GetEngine().miniHistorias.ParsearTexto("[item_name]", historia);
            cid++;
        }

	}
}
