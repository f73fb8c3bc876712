/*
 * Shows the player's mobile platform, active monitor and current house as images, and opens the PC
 * or house info screens from its buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoInventary : MonoBehaviour {

    public Image imageMobile;
    public Image imagePC;
    public Image imageHouse;


    public void SetInventary(YoutuberController youtuber)
    {
        DAO.Gaming_platforms_owneds platformsOwned = GamingPlatformDAO.GetPlatformsOwned(StoreDAO.PuchaseState.Purchased);
        DAO.Gaming_platforms allPlatforms = GamingPlatformDAO.GetAllPlatforms();

        Sprite platformSprite = null;
        // Of the owned mobile platforms, the last one in the full platform list sets the sprite;
        // with none owned the mobile image stays unchanged.
        foreach(DAO.Gaming_platform platform in allPlatforms)
        {
            if (platform.Is_mobile == 0) continue;
            if (platformsOwned.Find(o=>o.Id_platform == platform.Id) != null)
            {
                platformSprite = GamingPlatformDAO.GetPlatformImage(platform);
            }
        }

        if (platformSprite != null) imageMobile.sprite = platformSprite;

        DAO.Technology_item monitor = TechnologyDAO.getMonitorActive(0);
        if (monitor != null)
            imagePC.sprite = AssetsLoader.Instance.GetImage(monitor.Image_path, string.Empty).sprite;

        int house = Game.instance.GetEngine().current_house;
        // Only houses 0 and 1 have an image here; any other value leaves the house sprite
        // unchanged.
        if (house == 0)
            imageHouse.sprite = AssetsLoader.Instance.GetImage("Store/Places", "store_party_Home").sprite;
        if (house == 1)
            imageHouse.sprite = AssetsLoader.Instance.GetImage("Store/Places", "store_home_01").sprite;
    }

    public void ButtonPCClicked()
    {
        UIController.instance.HideAllScreens();
        UIInfoPC ipc = (UIInfoPC)UIController.instance.GetScreen(UIController.EPopup.InfoPC);
        // groupPC is set before the screen is shown so the PC info opens on group 0.
        ipc.groupPC = 0;
        UIController.instance.ShowScreen(UIController.EPopup.InfoPC);
    }

    public void ButtonHouseClicked()
    {
        UIController.instance.HideAllScreens();                
        UIController.instance.ShowScreen(UIController.EPopup.InfoHouse);
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreHouse);
    }
}
