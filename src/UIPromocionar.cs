/*
 * Offers three paid promotions for the video held in promoted_video. FillData enables each button
 * only when its progress unlocks are met and the player can afford it, at mainLevel times 5, 10
 * and 20. onButtonPromo spends the money and, for the second option, posts a message with the
 * video's cover to the mobile screen. It then marks the video as no longer promotable, stores the
 * promo type and price on it, and closes. In subscribes OnButtonClose to the cancel input, and
 * OnDisable removes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPromocionar : UIGenericScreen
{
	/// <summary>
	/// Static and shared, so it must be set before onButtonPromo runs, which writes to it.
	/// </summary>
	public static VideoMaker promoted_video;

	[Header("PromoBox 1")]
	public GameObject boxPromo1;
	public Image imagePromo1;
	public Text textPromo1;
	public Button buttonPromo1;
	public Text textMoney1;

	[Header("PromoBox 2")]
	public GameObject boxPromo2;
	public Image imagePromo2;
	public Text textPromo2;
	public Button buttonPromo2;
	public Text textMoney2;

	[Header("PromoBox 3")]
	public GameObject boxPromo3;
	public Image imagePromo3;
	public Text textPromo3;
	public Button buttonPromo3;
	public Text textMoney3;

	/// <summary>
	/// Per-level price multipliers, indexed by promotype 0 to 2.
	/// </summary>
	int[] promoPrices = new int[] { 5, 10, 20 };

	public override void OnDisable()
	{
		base.OnDisable();

		InputEventManager.OnCancel -= OnButtonClose;
	}

	protected override void FillData()
	{
		// All three buttons are re-enabled at the start of each fill, so an earlier lock does not
		// carry over.
		buttonPromo1.interactable = true;
		buttonPromo2.interactable = true;
		buttonPromo3.interactable = true;
		if (!Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadAmistades))
		{
			buttonPromo1.interactable = false;
		}
		if (!(Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Hashtag) &&
			Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.MobileMuro)))
		{
			buttonPromo2.interactable = false;
		}
		if (!Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadReferralMarketing))
		{
			buttonPromo3.interactable = false;
		}

		textPromo1.text = LocaleManager.getLiteral("promo1_title");
		textPromo2.text = LocaleManager.getLiteral("promo2_title");
		textPromo3.text = LocaleManager.getLiteral("promo3_title");

		// Prices scale with level, e.g. level 3 shows 15, 30 and 60.
		textMoney1.text = LocaleManager.formatMoneyShortDigits(Game.instance.GetEngine().youtuber.mainLevel * 5, 0, 5);
		textMoney2.text = LocaleManager.formatMoneyShortDigits(Game.instance.GetEngine().youtuber.mainLevel * 10, 0, 5);
		textMoney3.text = LocaleManager.formatMoneyShortDigits(Game.instance.GetEngine().youtuber.mainLevel * 20, 0, 5);

		// The nested checks disable options from the most expensive down. At level 3 with 25
		// money, option 3 (60) and option 2 (30) are disabled, and option 1 (15) keeps its earlier
		// state.
		if (Game.instance.GetEngine().Money < (Game.instance.GetEngine().youtuber.mainLevel * 20))
		{
			buttonPromo3.interactable = false;
			if (Game.instance.GetEngine().Money < (Game.instance.GetEngine().youtuber.mainLevel * 10))
			{
				buttonPromo2.interactable = false;
				if (Game.instance.GetEngine().Money < (Game.instance.GetEngine().youtuber.mainLevel * 5))
				{
					buttonPromo1.interactable = false;
				}
			}
		}
	}

	public void OnButtonClose()
	{
		// Cancel is ignored while gamepad focus is inside this screen and while a tutorial is
		// active.
		if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
			return;

		if (Engine.Get().tutorial.istutorialActive)
			return;

		Out();
	}

	public void onButtonPromo(int promotype)
	{

		switch (promotype)
		{
			case 0:
				// When SpendMoney returns false the method returns before the video is changed.
				if (!Game.instance.GetEngine().SpendMoney((Engine.Get().youtuber.mainLevel * promoPrices[0]))) { return; }
				break;
			case 1:
				if (!Game.instance.GetEngine().SpendMoney((Engine.Get().youtuber.mainLevel * promoPrices[1]))) { return; }
				// Only gaming videos with a game get the message; the cover is generated
				// asynchronously and posted when the texture arrives.
				var gameVideo = promoted_video as VideoMakerGaming;
				if (gameVideo != null && gameVideo.game != null)
				{
					var platform = GamingPlatformDAO.GetPlatformById(gameVideo.game.Id_platform);
					var company = GamingGameLibraryDAO.getConsoleBrand(platform.Name);
					var englishMessage = LocaleManager.getLiteral("_watch_my_new_video", "name_video", promoted_video.data.Title, "companyName", company);
					VideoCaratulaGenerator.Instance.GetCaratulaForVideo(Game.instance.player[0].youtuber, gameVideo.game, promoted_video.videoType, this, delegate (Texture tex, object data) {
						var sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
						var mobileScreen = (UIMobileDevice)UIController.instance.GetScreen(UIController.EPopup.Mobile);
						mobileScreen.PrepareNewMessage(englishMessage, sprite, false);
					});
				}
				break;
			case 2:
				if (!Game.instance.GetEngine().SpendMoney((Game.instance.GetEngine().youtuber.mainLevel * promoPrices[2]))) { return; }
				break;
		}

		promoted_video.isPromobable = false;
		// The same amount that was charged above, stored along with the type.
		int promoPrice = (Game.instance.GetEngine().youtuber.mainLevel * promoPrices[promotype]);
		promoted_video.setPromoPercent(promotype, promoPrice);
		Out();
	}

	public override void In(delegate_InFinished callback = null)
	{
		base.In();

		FillData();

		if (callback != null)
			callback();

		// Subscribed after the callback runs; OnDisable unsubscribes, so repeated opens don't
		// stack handlers as long as the screen is disabled in between.
		InputEventManager.OnCancel += OnButtonClose;
	}

	public override void Out(delegate_OutFinished callback = null)
	{
		base.Out();

		if (callback != null)
			callback();
	}


}
