/*
 * Shows the relation to another youtuber: a localized relation name, one status icon and a bar
 * toward the next relation level. SetRelation caches the youtuber and its friend record and sets
 * the static parts. Update then refreshes the bar every frame from that record, so level changes
 * appear without calling SetRelation again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoRelation : MonoBehaviour
{
	public GameObject[] imgsFriendStatus;
	public Text labelRelationType;
	public Image imageBarRelation;
	public Text imageBarLabel;

	DAO.Friend_data friend;
	YoutuberController youtuber;

	private void Update()
	{
		if (Game.instance.loading || youtuber == null || friend == null)
			return;

		// The label shows the level, clamped at zero, over the next threshold, both cast to int.
		// fillAmount uses the raw ratio, so level 30 of 60 fills half the bar.
		imageBarLabel.text = ((int)Mathf.Max(friend.Level, 0)).ToString() + " / " + ((int)FriendData.GetNextLevel(friend)).ToString();
		imageBarRelation.fillAmount = friend.Level / FriendData.GetNextLevel(friend);
	}

	public void SetRelation(YoutuberController youtuber)
	{

		// For the main youtuber nothing changes, so the cached fields keep their previous target
		// and Update keeps showing it.
		if (youtuber.GetID() != Game.instance.GetEngine().youtuber.GetID())
		{
			this.youtuber = youtuber;
			SocialNetworkFriend sn = Game.instance.GetEngine().socialNetworkDAO.GetFollower(youtuber.GetID());
			friend = FriendData.GetByYoutuber(youtuber.GetID());

			if (friend.Relation == (long)FriendData.EFriendRelation.Dating ||
				friend.Relation == (long)FriendData.EFriendRelation.Friend)
			{
				// Dating and Friend append the avatar's sex to the localization key. Every other
				// relation uses the bare relation name.
				labelRelationType.text = LocaleManager.getLiteral(((FriendData.EFriendRelation)friend.Relation).ToString() + "_" + youtuber.avatar.sex.ToString());
			}
			else
			{
				labelRelationType.text = LocaleManager.getLiteral(((FriendData.EFriendRelation)friend.Relation).ToString());
			}

			// Every icon is hidden first, so at most one, chosen by the relation, ends visible. A
			// relation without a branch leaves all of them hidden.
			for (int i = 0; i < imgsFriendStatus.Length; i++)
			{
				imgsFriendStatus[i].SetActive(false);
			}

			if (friend.Relation == (int)FriendData.EFriendRelation.Someone)
			{

				imgsFriendStatus[1].SetActive(true); // fan

			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.Hater)
			{
				imgsFriendStatus[2].SetActive(true);

			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.More_than_friends)
			{
				imgsFriendStatus[4].SetActive(true);
			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.Dating)
			{
				imgsFriendStatus[5].SetActive(true);
			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.Friend)
			{
				imgsFriendStatus[6].SetActive(true);
			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.Unknown)
			{
				imgsFriendStatus[0].SetActive(true);
			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.Colaborator)
			{
				imgsFriendStatus[3].SetActive(true);
			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.Colaborator)
			{
				imgsFriendStatus[7].SetActive(true);
			}
			else if (friend.Relation == (int)FriendData.EFriendRelation.Engaged)
			{
				imgsFriendStatus[6].SetActive(true);
			}
		}
	}
}
