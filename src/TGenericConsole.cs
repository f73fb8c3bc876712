/*
 * Console object whose name literal is "console_name_" plus the lowercased platform. Its menu
 * holds one action, selling, for every platform except PC; on PC no menu is spawned. Picking the
 * action opens the sell popup for this platform.
 */
using System.Collections.Generic;
using UnityEngine;

public class TGenericConsole : TActionObject
{
    [Header("Generic console")]
    public GamingPlatformDAO.GamingPlatform platform;
    public int group;
    public Transform trDuoPassive;
    public CameraWebCamRealtimeRT cameraWebRT;

    protected List<string> actions;

    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("console_name_" + platform.ToString().ToLower());

    }

    public override CameraWebCamRealtimeRT GetCameraWebcamController()
    {
        return cameraWebRT;
    }

    public override int GetUniqueID()
    {
        // The ID is the group digits followed by the platform value; for example, group 3 and
        // platform 12 give 312.
        return int.Parse(group.ToString() + ((int)platform).ToString());
    }

    public override void ClickedObject(UnityEngine.Vector3 world)
    {
        base.ClickedObject(world);

        // bonusActions runs parallel to actions, with one flag per entry, and both become arrays
        // for the menu.
        List<bool> bonusActions = new List<bool>();
        actions = new List<string>();
        if (platform != GamingPlatformDAO.GamingPlatform.PC)
        {
            actions.Add(LocaleManager.getLiteral("_sell"));
            bonusActions.Add(true);
        }


        string[] actionsString = new string[actions.Count];
        for (int i = 0; i < actionsString.Length; i++)
            actionsString[i] = actions[i].ToString();

        if (actionsString.Length > 0)
            UISpawner.CreateMenu(world, actionsString, OnActionClicked, this, bonusActions.ToArray());
    }

    public override int GetGroup()
    {
        return group;
    }


    void OnActionClicked(int index)
    {
        NotClickedObject();

        if (index == -1)
            return;

        if (index == 0)
        {
            OpenSellMenu();
        }
    }

    private void OpenSellMenu()
    {
        // The sell type and id go into static fields before the popup is shown.
        UISellItem.wantToSellType = UISellItem.SellType.Platform;
        UISellItem.sellId = (int)platform;
        UIController.instance.ShowScreen(UIController.EPopup.SellItem);
    }
}
