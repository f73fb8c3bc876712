/*
 * Grants subscriber-milestone trophies. DailyCheck walks the 100k, 1M and 10M thresholds in order.
 * For each tier that is reached and whose decoration is not yet in the current save, it records
 * ownership, schedules a delivery two days out and remembers the tier. If any tier was granted, it
 * sets PrizeGiveAway.prize, shows a popup for the highest one and creates an event on the current
 * day. SetCompletePendingPrized moves still-undelivered trophy deliveries forward to today.
 */
using DAO;
using System;
using UnityEngine;

public static class SubscriberTrophies {
	public static void DailyCheck() {
		int prize = -1;
		float givedate = Engine.Get().current_day + 2;

		if (ChannelDAO.total_subscribers >= 100000) {

			Decoration_owneds decor_owner = new Decoration_owneds();
			decor_owner.FillData(o => (o.Id_savegame == Engine.GetSavegame() && o.Id_decoration == 136));
			if (decor_owner.Count == 0) {
				// An unowned tier on a day that already has an event ends the whole check,
				// skipping higher tiers and the popup until a later call.
				if (!isDayFreeOfEvents()) {
					Debug.Log("VAMOS A HACER RETURN PORQUE EL DIA ESTA OCUPADO 100k");
					return;
				}

				Debug.Log("add  owned " + 136);
                DecorationDAO.AddOwned(DecorationDAO.TYPE.PREMIO_PLATA, StoreDAO.PuchaseState.Delivering);

				Debug.Log("add  delivery " + 136);
				DeliveryDataDAO.AddDecoDelivery(136, givedate);

				// Later tiers overwrite prize. With 1.5M subscribers and nothing owned, it ends as
				// 1 and the popup shows the 1M text.
				prize = 0;
			}
		}

		if (ChannelDAO.total_subscribers >= 1000000) {

			Decoration_owneds decor_owner = new Decoration_owneds();
			decor_owner.FillData(o => (o.Id_savegame == Engine.GetSavegame() && o.Id_decoration == 137));
			if (decor_owner.Count == 0) {
				if (!isDayFreeOfEvents()) {
					Debug.Log("VAMOS A HACER RETURN PORQUE EL DIA ESTA OCUPADO 1M");
					return;
				}

				DecorationDAO.AddOwned(DecorationDAO.TYPE.PREMIO_ORO, StoreDAO.PuchaseState.Delivering);

				DeliveryDataDAO.AddDecoDelivery(137, givedate);

				prize = 1;
			}
		}

		if (ChannelDAO.total_subscribers >= 10000000) {

			Decoration_owneds decor_owner = new Decoration_owneds();
			decor_owner.FillData(o => (o.Id_savegame == Engine.GetSavegame() && o.Id_decoration == 138));
			if (decor_owner.Count == 0) {
				if (!isDayFreeOfEvents()) {
					Debug.Log("VAMOS A HACER RETURN PORQUE EL DIA ESTA OCUPADO 10M");
					return;
				}

					
				DecorationDAO.AddOwned(DecorationDAO.TYPE.PREMIO_DIAMANTE, StoreDAO.PuchaseState.Delivering);

				DeliveryDataDAO.AddDecoDelivery(138, givedate);

				prize = 2;
			}
		}

		if (prize != -1) {
			PrizeGiveAway.prize = prize;
			string s = string.Empty;

			if (prize == 0) {
				s = "premio_youtuber_100k";
			} else if (prize == 1) {
				s = "premio_youtuber_1M";
			} else {
				s = "premio_youtuber_10M";
			}

			UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_premio_conseguido_title"), LocaleManager.getLiteral(s), Narrativa.GetOldMeController(),null,0f,false);

			float cdate = Game.instance.GetEngine().current_day;
			DAO.Event oevent = new DAO.Event();
			oevent.Id_event = 25;
			oevent.Day = cdate;
			oevent.Name = LocaleManager.getLiteral("_prize_subs_evt_title");
			oevent.Assisted = 0;
			oevent.Dresscode_color = 0;
			oevent.Id_savegame = Engine.GetSavegame();
			oevent.Cost = 0;
			oevent.Payed = 1;
			oevent.Friends_ids = string.Empty;
			oevent.Dresscode = 0;

			Game.instance.GetEngine().events.letsParty(oevent);
		}

	}

    public static void SetCompletePendingPrized()
    {
        //1. Recuperar cajas con decoraciones 100k 1m y 10m que no hayan sido aún entregadas
        Delivery_datas deliveries = new Delivery_datas();
        deliveries.FillData(o => (o.Id_savegame == Engine.GetSavegame() && o.Type == (int)DeliveryDataDAO.TYPE.DECORATION && (o.Reference_id1 == 136 || o.Reference_id1 == 137 || o.Reference_id1 == 138) && o.Delivered == 0));

        foreach (Delivery_data delivery in deliveries)
        {
            // Only undelivered rows for the three trophy decorations in this save are moved, and
            // their delivery day becomes the current day.
            delivery.Delivery_day = Engine.Get().current_day;
            delivery.Save();
        }
    }

	static bool isDayFreeOfEvents() {
		float cdate = Game.instance.GetEngine().current_day;

		// The float day is truncated to int, so day 12.7 is looked up as day 12.
		DAO.Event e = EventDAO.GetEventByDay((int)cdate);
		if (e != null) {
			return false;
		}
		return true;
	}
}
