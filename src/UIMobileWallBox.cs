/*
 * Draws one social-network wall post. Init stores the post, loads the poster's name and photo, and
 * sets the age text from the day gap and the message when there is one. The post type then picks
 * the brand, fan or influencer look, and for brand posts the company's name and image replace the
 * poster's. socialEntry also lets the photo callback tell whether the row has moved on to another
 * post before the reply arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMobileWallBox : MonoBehaviour {

    public Image[] background;
    public Text userName;
    public Image avatar;
    public Text timeAgo;
    public Text message;
    public Image messagePhoto;

	public Color32 colorFan;
	public Color32 colorInfluencer;
	public Color32 colorBrand;


    DAO.Social_network socialEntry;
    YoutuberController youtuber;
    Sprite loadedFace;

    public Sprite BrandLogo;
    public Sprite InfluencerLogo;
    public Sprite FanLogo;

    public IEnumerator Init(DAO.Social_network snet, Color color)
    {
        socialEntry = snet;
        avatar.color = Color.white;

        youtuber = YoutuberDAO.GetYoutuberController((int)socialEntry.Youtuber_id);

        if (youtuber != null)
        {
            userName.text = youtuber.name;
            // The photo is fetched on each Init while active; a late reply for an earlier post
            // is ignored.
            if (gameObject.activeSelf)
            {
                // The requested post is captured in the closure and compared by reference with
                // socialEntry when the photo arrives.
                DAO.Social_network requested = snet;
                Game.instance.youtubeGen.GetPhoto(youtuber, delegate (Sprite s, UnityEngine.Object d) {
                    if (socialEntry != requested)
                        return;
                    loadedFace = s;
                    if (avatar != null)
                        avatar.sprite = loadedFace;
                },null);
            }
        }

        timeAgo.text = LocaleManager.getLiteral("today");
        // Day gap from the post's date, e.g. current day 12 and post date 9 give 3 and "3 days
        // ago"; a gap of zero or less keeps "today".
        int daysPassed = (int)Game.instance.GetEngine().current_day - (int)socialEntry.Date;
        if (daysPassed > 0)
        {
            timeAgo.text = LocaleManager.getLiteral("_days_ago", "n", LocaleManager.formatNumber(daysPassed));
        }

        // The message object is hidden first and shown only for a non-empty message, so a reused
        // row never keeps an older text visible.
        message.gameObject.SetActive(false);
        if  (!string.IsNullOrEmpty(socialEntry.Message))
        {
            message.text = socialEntry.Message;
            message.gameObject.SetActive(true);
        }

        messagePhoto.gameObject.SetActive(false);

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        } else
        {
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
        }

        // Type 0 is a brand post with company name and image, 1 an influencer and 2 a fan, each
        // with its logo and colour. Type 4 gets the influencer colour without a logo, and other
        // types keep whatever colours the row already had.
        switch (snet.Type)
        {
            case 0:
                DAO.Company_data c = CompanyDAO.GetCompanyById(snet.Company_id);
                if (c != null)
                {
                    userName.text = LocaleManager.getLiteral(c.Name);
                    avatar.sprite = CompanyDAO.GetCompanyImage(c);
                    // The company image is tinted to 30% gray.
                    avatar.color = new Color(0.3f, 0.3f, 0.3f);
                }
                else
                {
                    userName.text = string.Empty;
                    avatar.sprite = null;
                }                
                avatar.gameObject.SetActive(true);
                messagePhoto.sprite = BrandLogo;
                messagePhoto.gameObject.SetActive(true);

                for (int i = 0; i < background.Length; i++)
                    background[i].color = colorBrand;

                break;
            case 2:
                messagePhoto.sprite = FanLogo;
                messagePhoto.gameObject.SetActive(true);

                for (int i = 0; i < background.Length; i++)
                    background[i].color = colorFan;

                break;
			case 1:
                messagePhoto.sprite = InfluencerLogo;
                messagePhoto.gameObject.SetActive(true);

                for (int i = 0; i < background.Length; i++)
                    background[i].color = colorInfluencer;

                break;
			case 4:
				for (int i = 0; i < background.Length; i++)
					background[i].color = colorInfluencer;

				break;
        }

        yield break;
    }

    public void ButtonOpenProfile()
    {
        Game.instance.ShowProfile(youtuber);
    }
}
