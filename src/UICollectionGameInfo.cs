/*
 * Shows one game's card in the games collection: cover, platform and genre, star rating, trend,
 * and buttons to create a video, buy the missing console or sell the game. Init fills the card.
 * The static details are redrawn only when the game changes, but the trend and console-ownership
 * state are refreshed on every call. Action methods read the stored game and parent, so Init must
 * run before any button handler. The create button either forwards to the parent or sends the
 * player to the console store, depending on whether the platform is owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DAO;
using UnityEngine.Events;

public class UICollectionGameInfo : MonoBehaviour
{
    /// <summary>
    /// Card's current game; Init compares its Id to skip redrawing the same game.
    /// </summary>
    public Gaming_game game;
    /// <summary>
    /// Owning collection screen; receives create requests and is closed through Out.
    /// </summary>
    UIGamesCollection parent;
    public Image caratula;
    public Image consola;
    public Image genero;
    public Text textGenero;
    public Text nombre;
    public Text nombreConsola;
    public Text launchDate;
    public Image[] stars;
    public GameObject[] trend;
    public Text trendValue;
    public Button botonCrear;
    public Button botonComprarConsola;
    public Button sellButton;

    /// <summary>
    /// Set by Init from the owned-platform list; OnOK uses it to pick between creating a video and
    /// buying the console.
    /// </summary>
    bool hasthisConsole;
    bool initialized = false;

    public void Init(UIGamesCollection _parent, Gaming_game g)
    {
        parent = _parent;

        // The || short-circuits, so on the first call game.Id is never read while game may still
        // be unset.
        if (!initialized || game.Id != g.Id)
        {
            game = g;
            nombre.text = game.Name;
            launchDate.text = LocaleManager.formatDate(game.Launch_date, "default");
            int starsNumber = GamingGameLibraryDAO.getNumStarsRating(game.Rating);
            // Exactly five star images are toggled, so stars needs at least five entries; a rating
            // of 3 lights stars 0 to 2 and hides 3 and 4.
            for (int i = 0; i < 5; i++)
            {
                if (i < starsNumber)
                {
                    stars[i].enabled = true;
                }
                else
                {
                    stars[i].enabled = false;
                }
            }
            consola.sprite = GamingPlatformDAO.GetConsoleLogo(game.Id_platform);
            genero.sprite = GamingGameLibraryDAO.GetGenereSprite(game.Id_genre);
            textGenero.text = GamingGameLibraryDAO.getGenreName((GamingGameLibraryDAO.GamingGameGenre)game.Id_genre);
            nombreConsola.text = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(game.Id_platform));
            InitializePhoto();
        }
        initialized = true;

        int currenttrend = GamingGameLibraryDAO.GetCurrentTrending(game, Game.instance.GetEngine().current_day);
        foreach (GameObject item in trend)
        {
            item.SetActive(false);
        }
        // The trend index is shifted by one, so a GetCurrentTrending result of -1 activates
        // trend[0], 0 activates trend[1], and so on.
        trend[currenttrend+1].SetActive(true);
        trendValue.text = "" + (int)game.Trending_current;

        if (botonCrear != null)
        {
            // Copies the owned platforms into a List so Find can be used on them.
            List<Gaming_platforms_owned> platformsOwned = new List<Gaming_platforms_owned>(GamingPlatformDAO.GetPlatformsOwned().ToArray());
            hasthisConsole = platformsOwned.Find(o => o.Id_platform == game.Id_platform) != null;

            if (!hasthisConsole)
            {
                if(InputEventManager.IsGamePadControlled && parent.actionText != null)
                {
                    EventTrigger trigger = botonCrear.GetComponent<EventTrigger>();

                    // The trigger is created only when none exists, so once the button has one,
                    // later Init calls add no further PointerEnter entries.
                    if (trigger == null)
                    {
                        trigger = botonCrear.gameObject.AddComponent<EventTrigger>();

                        EventTrigger.Entry entryEnter = new EventTrigger.Entry();
                        entryEnter.eventID = EventTriggerType.PointerEnter;
                        entryEnter.callback.AddListener((BaseEventData data) => { parent.actionText.text = LocaleManager.getLiteral("_comprar_consola").ToUpper(); });
                        trigger.triggers.Add(entryEnter);
                    }
                }

                if (botonComprarConsola != null)
                {
                    botonComprarConsola.gameObject.SetActive(true);
                    // With mouse input, creating is blocked until the console is bought; under
                    // gamepad control the button stays interactable, and OnOK sends the press to
                    // ButtonBuyConsole.
                    if(!InputEventManager.IsGamePadControlled)
                        botonCrear.interactable = false;
                    else
                        botonCrear.interactable = true;
                }
            }
            else
            {

                if (InputEventManager.IsGamePadControlled && parent.actionText != null)
                {
                    EventTrigger trigger = botonCrear.GetComponent<EventTrigger>();

                    if (trigger == null)
                    {
                        trigger = botonCrear.gameObject.AddComponent<EventTrigger>();

                        EventTrigger.Entry entryEnter = new EventTrigger.Entry();
                        entryEnter.eventID = EventTriggerType.PointerEnter;
                        entryEnter.callback.AddListener((BaseEventData data) => { parent.actionText.text = LocaleManager.getLiteral("_empezar_video").ToUpper(); });
                        trigger.triggers.Add(entryEnter);
                    }
                }

                if (botonComprarConsola != null)
                {
                    botonComprarConsola.gameObject.SetActive(false);
                    botonCrear.interactable = true;
                }
            }

            // Selling is disabled for as long as the tutorial is active, matching the early return
            // in OpenSellMenu.
            if(sellButton != null)
            {
                if (Engine.Get().tutorial.istutorialActive)
                    sellButton.interactable = false;
                else
                    sellButton.interactable = true;
            }
        }
        
        gameObject.SetActive(true);

    }

    /// <summary>
    /// Does nothing during the tutorial; otherwise it closes this screen and opens the sell popup.
    /// </summary>
    public void OpenSellMenu()
    {
        if (Engine.Get().tutorial.istutorialActive)
            return;

        CloseScreen();

        // The sell popup reads its item from these static fields, so they must be set before
        // ShowScreen is called.
        UISellItem.wantToSellType = UISellItem.SellType.VideoGame;
        UISellItem.game = game;
        UISellItem.gameImage = caratula.sprite;
        UIController.instance.ShowScreen(UIController.EPopup.SellItem, null);
    }

    public void OnOK()
    {
        if (hasthisConsole)
            parent.OnButtonCreate(this);
        else
            ButtonBuyConsole();
    }

    /// <summary>
    /// Returns early when GamepadGUIController.instance.InItem reports the parent's object, and
    /// also during the tutorial. Otherwise it cancels player 0's pending collection order, if any,
    /// and closes the parent.
    /// </summary>
    public void CloseScreen()
    {
        if (GamepadGUIController.instance != null && parent != null && GamepadGUIController.instance.InItem(parent.gameObject))
            return;

        if (Engine.Get().tutorial.istutorialActive)
            return;

        OrderQueue order = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_Collection);

        if (order != null)
            Game.instance.player[0].CancelCurrentAction(order.id);

        parent.Out(null);
    }

    public void InitializePhoto()
    {
        // The cover arrives asynchronously. The callback receives the Image passed here as data
        // and assigns the sprite to it.
        CaratulaGenerator.Instance.GetCaratulaForGame(game, caratula, (Texture tex, System.Object data) =>
        {
            // The sprite rect starts at the texture's bottom-left corner and is 28 pixels shorter
            // than the texture, so the top 28 pixel rows are left out.
            Sprite mySprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height-28), new Vector2(0, 0), 128f);
            (data as Image).sprite = mySprite;
        });

    }

    /// <summary>
    /// Acts only once the ConsolesShop progress element passes its check. It clears player 0's
    /// current action and every screen, then queues a shop visit.
    /// </summary>
    public void ButtonBuyConsole()
    {
        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ConsolesShop))
        {
            Game.instance.player[0].CancelCurrentAction(-1);
            UIController.instance.HideAllScreens();

            // Static flag telling the store which section to open when the queued shop order runs.
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Consoles;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
        }
    }

}
