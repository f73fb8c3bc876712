/*
 * Fills one member row from a Network_user: it looks up the youtuber and channel by id, writes the
 * monthly views, subscribers and row number in short form, builds a YoutuberController for the
 * profile button and requests the avatar photo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DAO;
using System.Collections;

public class UIBoxMember : MonoBehaviour {

	public Text number;
	public Text nombre;
	public Text channelName;
	public Image avatar;
	public Text numViews;
	public Text numSubs;

	private YoutuberController youtuber=null;
	DAO.Friend_data friendship;
	Channel channel;

	public IEnumerator Fill(int num,Network_user user)
	{
		Youtuber yt=DAOExcel.Youtuber.getByid(user.Id_youtuber);
		channel=DAOExcel.Channel.getByid(user.Id_channel);
		numViews.text=LocaleManager.formatNumberShort((float)user.Month_views);
		numSubs.text=LocaleManager.formatNumberShort((float)user.Month_subs);
		youtuber=new YoutuberController();
		youtuber.Init(yt);
		nombre.text=yt.Name;
		channelName.text=channel.Name;
		number.text=LocaleManager.formatNumberShort((float)num);

		Game.instance.youtubeGen.GetPhoto(youtuber, delegate(Sprite s, UnityEngine.Object d)
        	{
				// The photo may arrive after the row has been destroyed; Unity's null check then
				// skips setting the sprite.
				if(avatar!=null)
                    avatar.sprite = s;
            });

		yield break;
	}

	public void ButtonVerPerfil()
	{
		Game.instance.ShowProfile(youtuber);
	}
}
