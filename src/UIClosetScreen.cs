using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIClosetScreen : UIGenericScreen
{
    public GameObject prefabEditorBoxItem;
    public ScrollRect scrollParent;

    public Transform trContent;

    public Button[] sectionsButtonsSelected;

    public Button shopButton;

    public Sprite iconParties;
    public Text sectionTitle; //tittle of the current section, the section we are editing

    private int current_section;    //sectionNumber

    private List<UICCEditorBox> shownItems = new List<UICCEditorBox>(); //item boxes shown in the current section
    private List<DAO.Cloth_item> equippedClothItems = new List<DAO.Cloth_item>();   //items equiped while editing

    private Dictionary<CustomizerDAO.ClothType, DAO.Cloth_items> currentPieces; //current pieces that we are using

    private bool triggerClothanimWhenPossible = false;  //bool for cloth animations
    private CustomizerDAO.ClothType typeToTrigger;  //enumeration for the cloth types

    private YoutuberController yc;  //youtuber controller
    private PlayerCustomizer customizer;    //cloth customizer

    public List<Text> dresscodeTotals;  //dresscode totals, this text are blue
    public List<Text> dresscolorTotals; //dresscolor totals, this text are blue

    public List<Text> dresscodeSums;    //dresscode sums, this text are green or red
    public List<Text> dresscolorSums;   //dresscolor sums, this text are green or red

    public Color neededDresscodeColorMakr;   //color to mark when the hover item is needed

    private int dressCodeTalentMultiplier = 1;  //talent multiplier, to check if we have the talent and multiply it if we have it

    private Color startingColorSum; //the starting color of the sums 

    public Color colorGreen;  //sum color green
    public Color colorRed;    //sum color red

    public GameObject buttonStore;  //button to go to the store
    public GameObject buttonAccept; //button to go to accept
    public GameObject buttonParty;  //button to go to party
    public GameObject buttonCancelParty;    //button to cancel party

    public GameObject shophint; //hint to go to the store
    public GameObject eventhint;    //hint to go to the event

    public Image[] WhiteBar;    //three images (3 dresscolors) that represent the white color for the dresscode of each pieace of cloth 
    public Image[] BlackBar;    //three images (3 dresscolors) that represent the blacl color for the dresscode of each pieace of cloth 
    public Image[] GreenBar;    //three images (3 dresscolors) that represent the green color for thet dresscode of each pieace of cloth 
    public Image[] RedBar;  //three images (3 dresscolors) that represent the red color for thet dresscode of each pieace of cloth 

    public Image[] FormalBar;   //three images (3 dresscodes) that represent the formal dresscode of each pieace of cloth
    public Image[] InformalBar; //three images (3 dresscodes) that represent the informal dresscode of each pieace of cloth
    public Image[] DisfrazBar;  //three images (3 dresscodes) that represent the disfraz dresscode of each pieace of cloth
    public Image[] SportBar;    //three images (3 dresscodes) that represent the sport dresscode of each pieace of cloth

    public Sprite Blue;     //sprite image blue
    public Sprite Green;    //sprite image green
    public Sprite Red;  //sprite image red

    UICCEditorBox lastItemSelected; //last item selected of the bar
    static PlayerCustomizer.Callback_OnFinishedCustomize gtn;   //save

    private const long tutorialPartyEventId = 10;   //id of the tutorial party event

    public override void OnDisable()
    {
        base.OnDisable();
       
    }
    /// <summary>
    /// empty the shown items list
    /// </summary>
    private void emptyList()
    {
        //empty de items que ya estan en la otra lista
        foreach (UICCEditorBox item in shownItems)
        {
            //empty it
            Destroy(item.gameObject);
        }// foreach 
        shownItems.Clear();
    }

    /// <summary>
    /// reset the scroll
    /// </summary>
    public void reset()
    {
        emptyList();

    }

    /// <summary>
    /// chek if we have an event on the next day
    /// </summary>
    /// <returns></returns>
    private bool checkEvent()
    {
        DAO.Event nextevent = Game.instance.GetEngine().youtuber.GetFutureParty();

        //chek if we have an event
        if (nextevent == null)
        {
            return false;
        }//if not have event exit

        DAO.Event_data eventdata = EventDAO.GetEventData((int)nextevent.Id_event);

        //if it is the tuto event we cant cancel it
        if (eventdata.Type == (int)EventManager.EventType.tuto3)
        {
            buttonCancelParty.SetActive(false);
        }

        //chek if it have a name else set it as eventMusic
        if (string.IsNullOrEmpty(nextevent.Name))
        {
            nextevent.Name = LocaleManager.getLiteral("Event");
        }

        //chek if it have both dresscode, else search for dresscode and then searh for dresscolor
        if (eventdata.Dresscode != -1 && eventdata.Dresscode != 0)
        {
            if (eventdata.Dresscode_color != -1 && eventdata.Dresscode_color != 0)
            {
                UINotification.Data notifyData = new UINotification.Data(UINotification.EType.WARNING);
                notifyData.title = LocaleManager.getLiteral("event_dress_title",
                                "nameParty",nextevent.Name.ToUpper());
                notifyData.des = LocaleManager.getLiteral("event_dress_bothCodecolor",
                                "dresscode", LocaleManager.getLiteral("_dress_code_" + eventdata.Dresscode).ToUpper(),
                                "dresscolor", LocaleManager.getLiteral("_dress_code_color_" + eventdata.Dresscode_color).ToUpper());

                notifyData.sprite = iconParties;

                UIController.instance.uiNotificationsManager.EnqueueNotification(notifyData);
            }
            else
            {
                UINotification.Data notifyData = new UINotification.Data(UINotification.EType.WARNING);
                notifyData.title = LocaleManager.getLiteral("event_dress_title",
                                "nameParty", nextevent.Name.ToUpper());
                notifyData.des = LocaleManager.getLiteral("event_dress_onlyDresscode",
                                "dresscode", LocaleManager.getLiteral("_dress_code_" + eventdata.Dresscode).ToUpper());
                notifyData.sprite = iconParties;

                UIController.instance.uiNotificationsManager.EnqueueNotification(notifyData);
            }
        }
        else if (eventdata.Dresscode_color != -1 && eventdata.Dresscode_color != 0)
        {
            UINotification.Data notifyData = new UINotification.Data(UINotification.EType.WARNING);
            notifyData.title = LocaleManager.getLiteral("event_dress_title",
                            "nameParty", nextevent.Name.ToUpper());
            notifyData.des = LocaleManager.getLiteral("event_dress_onlyDresscolor",
                            "dresscolor", LocaleManager.getLiteral("_dress_code_color_" + eventdata.Dresscode_color).ToUpper());
            notifyData.sprite = iconParties;

            UIController.instance.uiNotificationsManager.EnqueueNotification(notifyData);
        }
        return true;
    }

    /// <summary>
    /// fill data
    /// </summary>
    protected override void FillData()
    {
        if(Game.instance.loading)
        {
            return;
        }

        //remember the starting color of the totals
        startingColorSum = dresscodeTotals[0].color;
        //hide everything else when we are in an event
        if (Game.instance.player[0].currentOrderQueue != null &&
            Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_ClothingPreparty)
        {
            buttonStore.SetActive(false);
            buttonAccept.SetActive(false);
            buttonParty.SetActive(true);
            buttonCancelParty.SetActive(true);
        }//disable the show of some buttons if we are not whitin an event
        else
        {
            buttonStore.SetActive(true);
            buttonAccept.SetActive(true);
            buttonParty.SetActive(false);
            buttonCancelParty.SetActive(false);
        }//enable the show of some buttons
        UIController.instance.uiGame.HideVideos();
        equippedClothItems.Clear();
        equippedClothItems.AddRange(ClothDAO.GetClothEquipped(Game.instance.GetEngine().youtuber));

        // The talent doubles the weight of every piece. The multiplier is never set back to 1, so
        // once it has been raised it stays at 2 for the life of this component.
        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ActividadConEstilo))
            dressCodeTalentMultiplier = 2;


        //set the blue totals and remove the green or red totals if any
        for (int i = 0; i < dresscolorTotals.Count; i++)
        {
            dresscodeSums[i].text = string.Empty;
            dresscodeSums[i].color = startingColorSum;
            dresscodeTotals[i].text = "0";
            dresscolorSums[i].text = string.Empty;
            dresscolorSums[i].color = startingColorSum;
            dresscolorTotals[i].text = "0";
        }

        //set the same stats as currents items we are wearing
        for (int i = 0; i < equippedClothItems.Count; i++)
        {
            int newTotal = 0;

            //get it and add it to a new text
            if (equippedClothItems[i].Dresscode_color != -1 &&
                equippedClothItems[i].Dresscode_color != 0 &&
                equippedClothItems[i].Dresscode_color < (int)GameData.DressColor.None)
            {
                // Totals live only in the Text labels and are read back with int.Parse. Every
                // label must always hold an integer, and that is why they are reset to "0" above
                // before summing.
                newTotal = int.Parse(dresscolorTotals[(int)equippedClothItems[i].Dresscode_color - 1].text) + dressCodeTalentMultiplier;

                dresscolorTotals[(int)equippedClothItems[i].Dresscode_color - 1].text = newTotal.ToString();
            }
            if (equippedClothItems[i].Dresscode != -1 &&
                equippedClothItems[i].Dresscode != 0 &&
                equippedClothItems[i].Dresscode < (int)GameData.DressCode.None)
            {
                newTotal = int.Parse(dresscodeTotals[(int)equippedClothItems[i].Dresscode - 1].text) + dressCodeTalentMultiplier;

                dresscodeTotals[(int)equippedClothItems[i].Dresscode - 1].text = newTotal.ToString();
            }
        }

        // Only the selected section is filled. The mapping from index to cloth type must match the
        // order of the buttons in sectionsButtonsSelected.
        for (int i = 0; i < sectionsButtonsSelected.Length; i++)
        {
            if (i == current_section)
            {
                sectionsButtonsSelected[i].Select();
                if (current_section == 0) { FillGeneric(CustomizerDAO.ClothType.hat); }
                else if (current_section == 1) { FillGeneric(CustomizerDAO.ClothType.torso); }
                else if (current_section == 2) { FillGeneric(CustomizerDAO.ClothType.legs); }
                else if (current_section == 3) { FillGeneric(CustomizerDAO.ClothType.shoes); }
                else if (current_section == 4) { FillGeneric(CustomizerDAO.ClothType.glasses); }
                else if (current_section == 5) { FillGeneric(CustomizerDAO.ClothType.neck); }
                else if (current_section == 6) { FillGeneric(CustomizerDAO.ClothType.piercing); }
            }
            else
            {
                sectionsButtonsSelected[i].interactable = true;
            }
        }//paint the players buttons logic

        // Game.instance.loading is always false here, because FillData returns early while
        // loading. The check only guards callers that reach this block in some other way.
        if (!Game.instance.loading && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.ClothShop))
        {
            if (Game.instance.player[0].currentOrderQueue != null &&
            Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_ClothingPreparty)
            {
                if (shopButton != null)
                    shopButton.gameObject.SetActive(false);
            }
            else
            {
                if (shopButton != null)
                    shopButton.gameObject.SetActive(true);
            }
        }
        else
        {
            if (shopButton != null)
                shopButton.gameObject.SetActive(false);
        }

        //fill the bars
        fillbars(WhiteBar, int.Parse(dresscolorTotals[0].text));
        fillbars(BlackBar, int.Parse(dresscolorTotals[1].text));
        fillbars(RedBar, int.Parse(dresscolorTotals[2].text));
        fillbars(GreenBar, int.Parse(dresscolorTotals[3].text));

        fillbars(FormalBar, int.Parse(dresscodeTotals[0].text));
        fillbars(InformalBar, int.Parse(dresscodeTotals[1].text));
        fillbars(DisfrazBar, int.Parse(dresscodeTotals[2].text));
        fillbars(SportBar, int.Parse(dresscodeTotals[3].text));
    }

    /// <summary>
    /// Creates a itemBox that has the item passed by param iItemNC
    /// </summary>
    /// <param name="iItemNC"></param>
    /// 
    private void FillBox(DAO.Cloth_item iItemNC, CustomizerDAO.ClothType _type)
    {
        UICCEditorBox box = GetBoxItem();
        string storeIconPath = "store_";
        if (iItemNC != null)
        {
            storeIconPath = iItemNC.Store_icon_path;
        }
        // iItemNC is dereferenced here even when it is null, so the null branch above only
        // protects storeIconPath.
        string texture_path = "Store/Cloth/" + iItemNC.Store_icon_path;
        // An empty icon path, or the bare prefix, marks the "nothing equipped" entry. Those
        // entries get a per-type placeholder image. Types with no case here keep the path built
        // from Store_icon_path.
        if (storeIconPath == string.Empty || storeIconPath == "store_")
        {
            if (_type == CustomizerDAO.ClothType.hair)
            {
                texture_path = "Store/Cloth/store_hair_b_empty";
            }
            else if (_type == CustomizerDAO.ClothType.beard)
            {
                texture_path = "Store/Cloth/store_beard_m_00_empty";
            }
            else if (_type == CustomizerDAO.ClothType.glasses)
            {
                texture_path = "Store/Cloth/store_comple_gafas_b_00_empty";
            }
            else if (_type == CustomizerDAO.ClothType.hat)
            {
                texture_path = "Store/Cloth/store_hat_b_00_empty";
            }
            else if (_type == CustomizerDAO.ClothType.neck)
            {
                texture_path = "Store/Cloth/store_neck_b_00_empty";
            }
            else if (_type == CustomizerDAO.ClothType.piercing)
            {
                texture_path = "Store/Cloth/store_piercing_b_empty";
            }
        }

        box.image.sprite = AssetsLoader.Instance.GetImage(texture_path, string.Empty).sprite;

        Color color = Color.white;
        //chek if we have a valid color
        Color[] listColor = CustomizerDAO.GetColors(_type, (AvatarData.ESex)iItemNC.Sex, (int)iItemNC.Model, (int)iItemNC.Variation);
        if (listColor != null)
        {
            // The colour index must lie within the palette for this sex, model and variation.
            // Otherwise the box stays white.
            if (iItemNC.Color >= 0 && iItemNC.Color < listColor.Length)
            {
                // The alpha is forced to 1 so that a palette entry with transparency still shows
                // the item opaque.
                color = new Color(listColor[(int)iItemNC.Color].r, listColor[(int)iItemNC.Color].g, listColor[(int)iItemNC.Color].b, 1f);
            }
        }
        box.image.color = color;
        //set the box item
        box.Fill(iItemNC,
            delegate (object data)
            {
                DAO.Cloth_item item = (DAO.Cloth_item)data;
                if (item == null)
                {
                    if (iItemNC != null)
                    {
                        Debug.LogError("The cloth data does not exist! ->" + iItemNC.Id);
                    }
                    else
                    {
                        Debug.LogError("The cloth data does not exist! -> Nothing!!!");
                    }
                    return;
                }
                //make the previously selected box clickable again
                if (lastItemSelected != null)
                {
                    lastItemSelected.button.interactable = true;
                }

                lastItemSelected = box;
                yc.avatar.SetPiece(_type, (int)item.Model);
                yc.avatar.SetVariation(_type, (int)item.Variation);
                yc.avatar.SetColor(_type, (int)item.Color);

                // set dat in the list to the new selected item
                equippedClothItems.Remove(equippedClothItems.Find(c => c.Type == (int)_type));
                equippedClothItems.Add(item);
                try
                {
                    customizer.Customize(yc.avatar,
                    delegate ()
                    {
                        // The change animation is deferred to Update. It needs the customizer's
                        // animators, which may only exist once Customize has finished.
                        triggerClothanimWhenPossible = true;
                        typeToTrigger = _type;
                    }
                    ,true);
                    
                }
                catch (Exception e)
                {
                    Debug.Log("Piece: " + _type + " Model: " + item.Model + " Variation: " + item.Variation + " Color:" + item.Color);
                    Debug.LogError(e.Message);
                    Debug.LogError(e.StackTrace);
                }
                

                //reset the blue text to be sure that we do not have a green or red number
                for (int i = 0; i < dresscolorTotals.Count; i++)
                {
                    dresscodeSums[i].text = string.Empty;
                    dresscodeSums[i].color = startingColorSum;
                    dresscolorSums[i].text = string.Empty;
                    dresscolorSums[i].color = startingColorSum;
                }
                fillbars(WhiteBar, int.Parse(dresscolorTotals[0].text));
                fillbars(BlackBar, int.Parse(dresscolorTotals[1].text));
                fillbars(RedBar, int.Parse(dresscolorTotals[2].text));
                fillbars(GreenBar, int.Parse(dresscolorTotals[3].text));
                fillbars(FormalBar, int.Parse(dresscodeTotals[0].text));
                fillbars(InformalBar, int.Parse(dresscodeTotals[1].text));
                fillbars(DisfrazBar, int.Parse(dresscodeTotals[2].text));
                fillbars(SportBar, int.Parse(dresscodeTotals[3].text));
            }, equippedClothItems);

        //set on mouse enter the delegates that will control wen we enter with the mouse to a new object
        box.SetPointerEnter(delegate (object data)
        {
            DAO.Cloth_item itemSelected = (DAO.Cloth_item)data;

            DAO.Cloth_item itemEquippedToReplace = null;
            //find the item that the piece to replace has
            for (int i = 0; i < equippedClothItems.Count; i++)
            {
                if (equippedClothItems[i].Type == itemSelected.Type)
                {
                    itemEquippedToReplace = equippedClothItems[i];
                    break;
                }
            }

            // On enter, the replaced piece is subtracted and the hovered piece is added to the
            // totals, and the difference is shown in green and red.
            checkDressCodeColorTexts(itemEquippedToReplace, itemSelected, true);
            checkDressCodeTexts(itemEquippedToReplace, itemSelected, true);
        });

        //the onMouse pointer exit
        box.SetPointerExit(delegate(object data)
        {
            DAO.Cloth_item itemSelected = (DAO.Cloth_item)data;
            DAO.Cloth_item itemEquippedToReplace = null;
            //find the item that the piece to replace has
            for (int i = 0; i < equippedClothItems.Count; i++)
            {
                if (equippedClothItems[i].Type == itemSelected.Type)
                {
                    itemEquippedToReplace = equippedClothItems[i];
                    break;
                }
            }
            //make all the bars blue
            allBarBlue(WhiteBar);
            allBarBlue(BlackBar);
            allBarBlue(GreenBar);
            allBarBlue(RedBar);
            allBarBlue(FormalBar);
            allBarBlue(InformalBar);
            allBarBlue(DisfrazBar);
            allBarBlue(SportBar);
            //chek withc colors are sums or subtracts
            checkDressCodeColorTexts(itemSelected, itemEquippedToReplace, false);
            //checl wich dresscode are sums or subtracts
            checkDressCodeTexts(itemSelected, itemEquippedToReplace, false);
        });
        shownItems.Add(box);
    }

    /// <summary>
    /// fill cloth generic
    /// </summary>
    /// <param name="_type"></param>
    private void FillGeneric(CustomizerDAO.ClothType _type)
    {
        // The boxes of the previous section are destroyed first so that shownItems only ever holds
        // the current section.
        emptyList();

        // This throws if the type is missing from currentPieces. Every type that FillData can
        // request must be listed in ClothDataValuesHelper.
        DAO.Cloth_items nclothItemOwnedA = currentPieces[_type];

        for (int i = 0; i < nclothItemOwnedA.Count; i++)
        {
            DAO.Cloth_item nclothItemOwned = nclothItemOwnedA[i];
            FillBox(nclothItemOwned, _type);
        }

        sectionTitle.text = LocaleManager.getLiteral("name_" + _type.ToString()).ToUpper();
    }

    /// <summary>
    /// make a sum when we change the colors, it can be colorSums or colorRests
    /// </summary>
    /// <param name="itemEquipped"></param>
    /// <param name="theItem_selected"></param>
    /// <param name="isEntering"></param>
    private void checkDressCodeColorTexts(DAO.Cloth_item itemEquipped, DAO.Cloth_item theItem_selected, bool isEntering = true)
    {
        int numberToUpgrade = -1;   //at what possition the total is
        int numberToDowngrade = -1; //at what possition the total is
        int temp = 0;

        // The totals are changed even when isEntering is false. This method both applies the
        // preview and reverts it, depending on the order of the arguments.
        if(itemEquipped.Dresscode_color != -1 && 
                itemEquipped.Dresscode_color != 0 && 
                itemEquipped.Dresscode_color < (int)GameData.DressColor.None)
        {
            //et the number of the item equipped
            temp = int.Parse(dresscolorTotals[(int)itemEquipped.Dresscode_color - 1].text) - dressCodeTalentMultiplier;

            dresscolorTotals[(int)itemEquipped.Dresscode_color - 1].text = temp.ToString();
            //calculate the rest enabling the downgrade
            numberToDowngrade = (int)itemEquipped.Dresscode_color - 1;
        }
        if(theItem_selected.Dresscode_color != -1 &&
                theItem_selected.Dresscode_color != 0 &&
                theItem_selected.Dresscode_color < (int)GameData.DressColor.None)
        {
            //get the dresscolor of the item selected
            temp = int.Parse(dresscolorTotals[(int)theItem_selected.Dresscode_color - 1].text) + dressCodeTalentMultiplier;

            dresscolorTotals[(int)theItem_selected.Dresscode_color - 1].text = temp.ToString();
            //calculate the sum enabling the upgrade
            numberToUpgrade = (int)theItem_selected.Dresscode_color - 1;
        }
        //chek if it have the same code, only show the activation cost if the code is different and the isEntering is true
        if (numberToUpgrade != numberToDowngrade && isEntering)
        {
            //chek if the upgrade is enabled and show it in green
            if(numberToUpgrade != -1)
            {
                dresscolorSums[numberToUpgrade].text = "(+"+ dressCodeTalentMultiplier + ")";
                dresscolorSums[numberToUpgrade].color = colorGreen;

                fillWithColor(theItem_selected, dressCodeTalentMultiplier);
            }
            //chek if the downgrade is enabled and show it in red
            if(numberToDowngrade != -1)
            {
                dresscolorSums[numberToDowngrade].text = "(-"+ dressCodeTalentMultiplier + ")";
                dresscolorSums[numberToDowngrade].color = colorRed;
                
                fillWithColor(itemEquipped, dressCodeTalentMultiplier,false);

            }
        }
        //if we not entering make it dissapear
        else if(!isEntering)
        {
            if (numberToDowngrade != -1)
            {
                dresscolorSums[numberToDowngrade].text = string.Empty;
                dresscolorSums[numberToDowngrade].color = startingColorSum;
            }
            if(numberToUpgrade != -1)
            {
                dresscolorSums[numberToUpgrade].text = string.Empty;
                dresscolorSums[numberToUpgrade].color = startingColorSum;
            }
        }
    }

    /// <summary>
    /// make the bars blue except the green ones
    /// </summary>
    /// <param name="bar"></param>
    private void allBarBlue(Image[] bar)
    {
        for (int i = 0; i < bar.Length; i++)
        {
            // Segments that are enabled and not green become blue again. Green ones, and disabled
            // ones, are hidden, which removes the previewed additions.
            if (bar[i].enabled && bar[i].sprite != Green)
            {
                bar[i].sprite = Blue;
            }
            else
            {
                bar[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// fill a color bar and wether add or substract
    /// </summary>
    /// <param name="itemEquipped"></param>
    /// <param name="tempNumber"></param>
    /// <param name="add"></param>
    private void fillWithColor(DAO.Cloth_item itemEquipped, int tempNumber,bool add = true)
    {
        long dreesCodeColor = itemEquipped.Dresscode_color;

        if (dreesCodeColor >= 1 &&
            dreesCodeColor < (int)GameData.DressColor.None)
        {
            // The switch works on the zero-based code. A piece with colour code 1 maps to the
            // White case.
            switch (dreesCodeColor - 1)
            {
                case (int)GameData.DressColor.White:
                    if (add)
                    {
                        AddGreen(WhiteBar, tempNumber);
                    }
                    else
                    {
                        SubRed(WhiteBar, tempNumber);
                    }
                    break;
                case (int)GameData.DressColor.Black:
                    if (add)
                    {
                        AddGreen(BlackBar, tempNumber);
                    }
                    else
                    {
                        SubRed(BlackBar, tempNumber);
                    }
                    break;
                case (int)GameData.DressColor.Red:
                    if (add)
                    {
                        AddGreen(RedBar, tempNumber);

                    }
                    else
                    {
                        SubRed(RedBar, tempNumber);
                    }
                    break;
                case (int)GameData.DressColor.Green:
                    if (add)
                    {
                        AddGreen(GreenBar, tempNumber);
                    }
                    else
                    {
                        SubRed(GreenBar, tempNumber);
                    }
                    break;
            }//switch
        }//dressColor
    }

    /// <summary>
    /// fills the dresscode bars blue green red
    /// </summary>
    /// <param name="itemEquipped"></param>
    /// <param name="tempNumber"></param>
    /// <param name="add"></param>
    private void fillWithColorDesscode(DAO.Cloth_item itemEquipped, int tempNumber, bool add = true)
    {
        long dreesCodeColor = itemEquipped.Dresscode;

        if (dreesCodeColor >= 1 &&
            dreesCodeColor < (int)GameData.DressColor.None)
        {
            switch (dreesCodeColor - 1)
            {
                case (int)GameData.DressCode.Formal:
                    if (add)
                    {
                        AddGreen(FormalBar, tempNumber);
                    }
                    else
                    {
                        SubRed(FormalBar, tempNumber);
                    }
                    break;
                case (int)GameData.DressCode.Informal:
                    if (add)
                    {
                        AddGreen(InformalBar, tempNumber);
                    }
                    else
                    {
                        SubRed(InformalBar, tempNumber);
                    }
                    break;
                case (int)GameData.DressCode.Disfraz:
                    if (add)
                    {
                        AddGreen(DisfrazBar, tempNumber);

                    }
                    else
                    {
                        SubRed(DisfrazBar, tempNumber);
                    }
                    break;
                case (int)GameData.DressCode.Sport:
                    if (add)
                    {
                        AddGreen(SportBar, tempNumber);
                    }
                    else
                    {
                        SubRed(SportBar, tempNumber);
                    }
                    break;
            }//switch
        }//dressCode
    }

    /// <summary>
    /// fill the bar with a number
    /// </summary>
    /// <param name="bar"></param>
    /// <param name="numberBlue"></param>
    private void fillbars(Image[] bar, int numberBlue)
    {

        // Clearing first matters because fillBar only turns segments on. Without it, a smaller
        // total would leave stale segments lit.
        clean(bar);//clean the bar
        fillBar(bar,numberBlue);//fill the bar
    }

    /// <summary>
    /// clean the bar
    /// </summary>
    /// <param name="bar"></param>
    private void clean(Image[] bar)
    {
        for (int i = 0; i < bar.Length; i++)
        {
            if (i < bar.Length)
            {
                bar[i].enabled = false;
                bar[i].sprite = Blue;
            }
        }
    }

    /// <summary>
    /// fill the bar with th blue color
    /// </summary>
    /// <param name="bar"></param>
    /// <param name="number"></param>
    private void fillBar(Image[] bar, int number)
    {
        // Totals larger than the bar are clamped to its length. A total of 5 on a 3-segment bar
        // lights all 3.
        for (int i = 0; i < number; i++)
        {
            if (i < bar.Length)
            {
                bar[i].enabled = true;
                bar[i].sprite = Blue;
            }
        }
    }

    /// <summary>
    /// fill the bars of the color sums
    /// </summary>
    /// <param name="bar"></param>
    /// <param name="numbersecond"></param>
    private void AddGreen(Image[] bar, int numbersecond)
    {
        int insideaux = 0;
        //chek the first disabled element of the bar
        for (int i = 0; i < bar.Length; i++)
        {
            if (i < bar.Length)
            {
                if (!bar[i].enabled)
                {
                    insideaux = i;
                    break;
                }
            }
        }

        //enabling the next x disabled items to green
        for (int i = insideaux; i < insideaux + numbersecond; i++)
        {
            if (i < bar.Length)
            {
                if (i < bar.Length)
                {
                    bar[i].enabled = true;
                    bar[i].sprite = Green;
                }
            }
        }
    }

    /// <summary>
    /// Fill the dresscolor rest bars
    /// </summary>
    /// <param name="bar"></param>
    /// <param name="numbersecond"></param>
    private void SubRed(Image[] bar, int numbersecond)
    {
        int insideaux = 0;
        //find where is the last position filled
        for (int i = 0; i < bar.Length; i++)
        {
            if (i < bar.Length)
            {
                if (!bar[i].enabled)
                {
                    insideaux = i;
                    break;
                }

            }
        }

        //chek where we have to substarct
        int variableIntermintente = Math.Max(insideaux - numbersecond, 0);
        //set the sprite to red
        for (int i = variableIntermintente; i < insideaux; i++)
        {
            if (i < bar.Length)
            {
                bar[i].enabled = true;
                bar[i].sprite = Red;
            }
        }
    }

    /// <summary>
    /// Make a rest and sum operation on the dress code that we are changing
    /// </summary>
    /// <param name="itemEquipped"></param>
    /// <param name="theItem_selected"></param>
    /// <param name="isEntering"></param>
    private void checkDressCodeTexts(DAO.Cloth_item itemEquipped, DAO.Cloth_item theItem_selected, bool isEntering = true)
    {
        int numberToUpgrade = -1;//the dresscode rest
        int numberToDowngrade = -1;//the dresscode sum
        int temp = 0;//temporal number
        //chek if we are making a rest
        if (itemEquipped.Dresscode != -1 &&
                itemEquipped.Dresscode != 0 &&
                itemEquipped.Dresscode < (int)GameData.DressColor.None)
        {
            //make the uprade
            temp = int.Parse(dresscodeTotals[(int)itemEquipped.Dresscode - 1].text) - dressCodeTalentMultiplier;
            dresscodeTotals[(int)itemEquipped.Dresscode - 1].text = temp.ToString();
            numberToDowngrade = (int)itemEquipped.Dresscode - 1;
        }
        //chek if we are making a sum
        if (theItem_selected.Dresscode != -1 &&
                theItem_selected.Dresscode != 0 &&
                theItem_selected.Dresscode < (int)GameData.DressColor.None)
        {
            //make the downgrade
            temp = int.Parse(dresscodeTotals[(int)theItem_selected.Dresscode - 1].text) + dressCodeTalentMultiplier;

            dresscodeTotals[(int)theItem_selected.Dresscode - 1].text = temp.ToString();
            numberToUpgrade = (int)theItem_selected.Dresscode - 1;
        }
        //only show rest and sum if both are different and we are entering the item
        if (numberToUpgrade != numberToDowngrade && isEntering)
        {
            if (numberToUpgrade != -1)
            {
                dresscodeSums[numberToUpgrade].text = "(+"+ dressCodeTalentMultiplier + ")";
                dresscodeSums[numberToUpgrade].color = colorGreen;

                //fill the sum
                fillWithColorDesscode(theItem_selected, dressCodeTalentMultiplier);
            }
            if (numberToDowngrade != -1)
            {
                dresscodeSums[numberToDowngrade].text = "(-"+ dressCodeTalentMultiplier + ")";
                dresscodeSums[numberToDowngrade].color = colorRed;

                //fill the rest
                fillWithColorDesscode(itemEquipped, dressCodeTalentMultiplier,false);
            }
        }
        //make it disappear when we are not entering
        else if (!isEntering)
        {
            if (numberToDowngrade != -1)
            {
                dresscodeSums[numberToDowngrade].text = string.Empty;
                dresscodeSums[numberToDowngrade].color = startingColorSum;
            }
            if (numberToUpgrade != -1)
            {
                dresscodeSums[numberToUpgrade].text = string.Empty;
                dresscodeSums[numberToUpgrade].color = startingColorSum;
            }
        }
    }

    void Update()
    {
        // The flag is only consumed once the animators exist. Until then the request waits across
        // frames.
        if (triggerClothanimWhenPossible && customizer.animatorsBasic.Count > 0)
        {
            triggerClothanimWhenPossible = false;
            bool canDoBasicsAnimation = true;
            Animator [] animatorsList = customizer.animatorsBasic.ToArray();
            
            foreach (Animator animator in animatorsList)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                // If any animator is already playing a change clip, the request is dropped rather
                // than queued, so clothing changes made quickly do not stack animations.
                if (info.shortNameHash == Animator.StringToHash("anim_changeLegs") ||
                    info.shortNameHash == Animator.StringToHash("anim_changeShoes") ||
                    info.shortNameHash == Animator.StringToHash("anim_changeTorso") ||
                    info.shortNameHash == Animator.StringToHash("anim_changeHair"))
                {
                    canDoBasicsAnimation = false;
                }
            }
            if (canDoBasicsAnimation)
            {
                switch (typeToTrigger)
                {
                    case CustomizerDAO.ClothType.torso:
                        {
                            foreach (Animator animator in animatorsList)
                            {
                                animator.SetTrigger("changed_torso");
                            }
                        }break;
                    case CustomizerDAO.ClothType.legs:
                        {
                            foreach (Animator animator in animatorsList)
                            {
                                animator.SetTrigger("changed_legs");
                            }
                        }
                        break;
                    case CustomizerDAO.ClothType.shoes:
                        {
                            foreach (Animator animator in animatorsList)
                            {
                                animator.SetTrigger("changed_shoes");
                            }
                        }
                        break;
                    // Hat changes reuse the hair trigger. Other types, such as glasses, neck and
                    // piercing, set no animation.
                    case CustomizerDAO.ClothType.hat:
                        {
                            foreach (Animator animator in animatorsList)
                            {
                                animator.SetTrigger("changed_hair");
                            }
                        }
                        break;
                }

            }
        }
    }
    /// <summary>
    /// Button to change the section while editing the cloths
    /// </summary>
    public void OnButtonSectionClicked(int i)
    {
        // Clicking the section that is already open is ignored, so its boxes are not rebuilt.
        if (i == current_section) return;

        current_section = i;

        FillData();

        // Gamepad focus is set after a zero-second delay, which lets the newly instantiated boxes
        // exist before the first one is selected.
        StartCoroutine(Utils.DelayedFunction(delegate ()
        {
            GamepadGUIController.instance.ResetPanel();
            if (shownItems.Count > 0)
                GamepadGUIController.instance.SetFirstItem(shownItems[0].GetComponent<Button>());
        }, 0f));
    }

    /// <summary>
    /// Button to go out of the cloth editing menu
    /// </summary>
    public void OnButtonClose()
    {
        //chek if the bar pause is active
        if ((GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
            || UIController.instance.IsPauseActive())
            return;
        if (Engine.Get().tutorial.istutorialActive)
        {
            //ignore
            return;
        }


        //back to the original pieces if we didnt save
        yc.avatar.BackToOriginalPieces((int)yc.data.Id);
        //equip the original pieces
        customizer.Customize(yc.avatar, delegate ()
        {
            //nothing to do
        }, true);

        UIController.instance.uiGame.ShowVideos();
        PlayerStateManager pm = Game.instance.GetPlayerFromId(Engine.Get().youtuberSelected);
        pm.SetUpColliders();

        //back to the game
        Out();
    }

    /// <summary>
    /// Button to accept the cloth changes in editing menu
    /// </summary>
    public void OnButtonAccept()
    {
        //chek if the bar pause is active
        if (UIController.instance.IsPauseActive())
            return;


        // Saving comes before Out, so the outfit comparison made in Out sees the accepted pieces.
        yc.Save();
        Out();
        UIController.instance.uiGame.ShowVideos();
        PlayerStateManager pm = Game.instance.GetPlayerFromId(Engine.Get().youtuberSelected);
        pm.SetUpColliders();
        pm.UpdateRenderers();
        Game.instance.GetEngine().youtuber.SetOffsetAttributes();
    }

    /// <summary>
    /// Cancel the party if we are into an event and click the cancel party event
    /// </summary>
    public void OnButtonCancelParty()
    {
        //chek if the bar pause is active
        if (UIController.instance.IsPauseActive())
            return;

        UIController.instance.ShowConfirmPopup(LocaleManager.getLiteral("_CancelParty"),
            LocaleManager.getLiteral("_aceptar"), LocaleManager.getLiteral("_cancelar"),
            delegate (bool ok)
            {
                if (ok)
                {
                    //remove the event
                    PlayerStateManager pm = Game.instance.GetPlayerFromId(Engine.Get().youtuberSelected);
                    // Orders are cancelled and the screen is closed first. After that the party is
                    // marked unpaid and counted as attended.
                    pm.CancelAllOrders();
                    OnButtonClose();

                    DAO.Event nextEvent = Engine.Get().youtuber.GetFutureParty();

                    if (nextEvent != null)
                    {
                        nextEvent.Payed = 0;
                        nextEvent.Save();

                        Engine.Get().events.PlayerAssistedToEvent((int)nextEvent.Id);
                        //if we complete the tuto than trigger the finished tuto thing
                        if (nextEvent.Id_event == tutorialPartyEventId) {  SubscriberTrophies.SetCompletePendingPrized();   }

                        DAO.Event_data data = EventDAO.GetEventData((int)nextEvent.Id_event);
                        //if the event is a concert and organizer is none case than add money to the engine
                        if (data != null)
                        {
                            if (data.Type == (int)EventManager.EventType.Concert || 
                                    data.Type == (int)EventManager.EventType.MangaConcert || 
                                    data.Type == (int)EventManager.EventType.animeConcert)
                            {
                                DAO.Concert_data cData = ConcertDAO.GetConcertById(nextEvent.Param1);
                                // Money spent on a concert is refunded only when it has no
                                // organizer (-1) and Is_game is 1.
                                if (cData.Id_organizer == -1 && nextEvent.Is_game == 1)
                                {
                                    float eMoney = ConcertDAO.getMoneySpent(cData);
                                    Engine.Get().AddMoney((int)eMoney);
                                }
                            }
                        }
                    }
                    // The future party is cleared even when none was found, so the avatar ends
                    // with no pending party.
                    Game.instance.GetEngine().youtuber.SetFutureParty(null);

                    Engine.Get().narrativa.OnLoadSceneEvent();

                    Game.instance.player[0].root_animator_player.Play("Idle.anim_stand_idle");//forze play idle
                }
            });
    }

    public void ScrollDown()
    {
    }

    public void ScrollUp()
    {
    }

    public override void In(delegate_InFinished callback = null)
    {
        base.In();

        // The youtuber at index 0 is selected before the loading check. The selection therefore
        // changes even when the rest of the setup is skipped.
        Engine.Get().SelectYoutuberAt(0);
        if(Game.instance.loading)
        {
            return;
        }

        // The owned pieces are fetched once per opening of the screen. Switching section reuses
        // this map, so a piece bought while the screen is open only appears after reopening.
        currentPieces = new Dictionary<CustomizerDAO.ClothType, DAO.Cloth_items>();
        PlayerStateManager pm = Game.instance.GetPlayerFromId(Engine.Get().youtuberSelected);
        // The controller and customizer are cached here for the session, so FillBox callbacks and
        // OnButtonClose all act on the youtuber selected when the screen opened.
        yc = pm.youtuber;
        customizer = pm.customizer;

        foreach (CustomizerDAO.ClothType type in CustomizerDAO.ClothDataValuesHelper)
        {
            DAO.Cloth_items nclothItemOwnedA = ClothDAO.GetClothPurchased(type, true, (int)yc.data.Sex, Engine.GetSavegame());
            currentPieces.Add(type, nclothItemOwnedA);
        }

        current_section = 0;
        FillData();

        //id there is an event we block other inputs and set anyother thing
        bool haveEvent = checkEvent();

        //if we have event hide the searchshop and show the eventHint other wiseshow searchShop and hide evenHint
        if (haveEvent)
        {
            if(shophint != null)
                    shophint.SetActive(false);
            if (eventhint != null)
            {
                eventhint.SetActive(true);
            }

            // Which actions are bound depends on the state: during a party, X accepts and Cancel
            // cancels the party, while otherwise Y opens the shop and Cancel closes the screen.
            // Out unsubscribes every handler, so each pair stays balanced.
            InputEventManager.OnAlt1 += XAction;
            InputEventManager.OnCancel += OnButtonCancelParty;
        }else
        {
            if (shophint != null && Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ClothShop))
                shophint.SetActive(true);
            else if (shophint != null)
                shophint.SetActive(false);

            if (eventhint != null)
                eventhint.SetActive(false);
            InputEventManager.OnAlt2 += YAction;
            InputEventManager.OnCancel += OnButtonClose;
        }


        InputEventManager.OnTabRight += RBClick;
        InputEventManager.OnTabLeft += LBClick;

        if (callback != null)
        {
            callback();
        }
        UIController.instance.uiGame.EnableHUDMobile(false);
    }

    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        //if we are loading we cant do anything
        if (!Game.instance.loading)
        {
            UIController.instance.uiGame.ShowVideos();
            if (Game.instance.player[0].currentOrderQueue != null)
            {
                Game.instance.player[0].CancelCurrentAction();
            }
            //check for Logro YO FUTURO
            YoutuberController tmpOldMeC = Narrativa.GetOldMeController();
            YoutuberController tmpYoutubC = Engine.Get().youtuber;
            DAO.Avatar_piece tmpCrOldPiece = tmpOldMeC.avatar.GetPiece(CustomizerDAO.ClothType.torso);
            DAO.Avatar_piece tmpLrOldPiece = tmpOldMeC.avatar.GetPiece(CustomizerDAO.ClothType.legs);
            DAO.Avatar_piece tmpGrOldPiece = tmpOldMeC.avatar.GetPiece(CustomizerDAO.ClothType.glasses);
            DAO.Avatar_piece tmpHrOldPiece = tmpOldMeC.avatar.GetPiece(CustomizerDAO.ClothType.hat);
            DAO.Avatar_piece tmpNrOldPiece = tmpOldMeC.avatar.GetPiece(CustomizerDAO.ClothType.neck);

            DAO.Avatar_piece tmpCrYoutubPiece = tmpYoutubC.avatar.GetPiece(CustomizerDAO.ClothType.torso);
            DAO.Avatar_piece tmpLrYoutubPiece = tmpYoutubC.avatar.GetPiece(CustomizerDAO.ClothType.legs);
            DAO.Avatar_piece tmpGrYoutubPiece = tmpYoutubC.avatar.GetPiece(CustomizerDAO.ClothType.glasses);
            DAO.Avatar_piece tmpHrYoutubPiece = tmpYoutubC.avatar.GetPiece(CustomizerDAO.ClothType.hat);
            DAO.Avatar_piece tmpNrYoutubPiece = tmpYoutubC.avatar.GetPiece(CustomizerDAO.ClothType.neck);
            // The achievement unlocks only when the torso, legs, glasses, hat and neck all match,
            // by cloth id, the pieces returned by Narrativa.GetOldMeController. Shoes and piercing
            // are not compared.
            bool allPiecesMatch = true;
            if (tmpCrYoutubPiece.Id_cloth != tmpCrOldPiece.Id_cloth)
            {
                allPiecesMatch = false;
            }
            if (tmpLrYoutubPiece.Id_cloth != tmpLrOldPiece.Id_cloth)
            {
                allPiecesMatch = false;
            }
            if (tmpGrYoutubPiece.Id_cloth != tmpGrOldPiece.Id_cloth)
            {
                allPiecesMatch = false;
            }
            if (tmpHrYoutubPiece.Id_cloth != tmpHrOldPiece.Id_cloth)
            {
                allPiecesMatch = false;
            }
            if (tmpNrYoutubPiece.Id_cloth != tmpNrOldPiece.Id_cloth)
            {
                allPiecesMatch = false;
            }
            if (allPiecesMatch)
            {
                Logros.Unlock(Logros.LogroID.ACH_YO_FUTURO);
            }

            UIController.instance.uiGame.EnableHUDMobile(true);
        }

        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;
        InputEventManager.OnAlt1 -= XAction;
        InputEventManager.OnAlt2 -= YAction;
        InputEventManager.OnCancel -= OnButtonClose;
        InputEventManager.OnCancel -= OnButtonCancelParty;

        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// The X button in the shop
    /// </summary>
    public void XAction()
    {
        if (UIController.instance.IsPauseActive())
            return;

        OnButtonAccept();
    }

    /// <summary>
    /// The y button the shop
    /// </summary>
    public void YAction()
    {
        //chek if the bar pause is active
        if (UIController.instance.IsPauseActive())
            return;

        OnButtonStore();
    }

    /// <summary>
    /// The LB action
    /// </summary>
    public void LBClick()
    {
        // The range check comes before the pause check, so the first and last sections simply
        // ignore the tabs that would move past them.
        if (current_section - 1 < 0) { return; }
        //chek if the bar pause is active
        if (UIController.instance.IsPauseActive())
            return;

        OnButtonSectionClicked(current_section - 1);
    }

    /// <summary>
    /// The RB action
    /// </summary>
    public void RBClick()
    {
        if (current_section + 1 >= sectionsButtonsSelected.Length) { return; }

        //chek if the bar pause is active
        if (UIController.instance.IsPauseActive())
            return;

        OnButtonSectionClicked(current_section + 1);
    }

    private UICCEditorBox GetBoxItem()
    {
        GameObject go = Instantiate(prefabEditorBoxItem, Vector3.zero, Quaternion.identity) as GameObject;
        // Passing false keeps the prefab's local layout values instead of converting them to world
        // space under the scroll content.
        go.transform.SetParent(trContent, false);
        go.gameObject.SetActive(true);
        return go.GetComponent<UICCEditorBox>();
    }

    /// <summary>
    /// Button to storeButton
    /// </summary>
    public void OnButtonStore()
    {
        if(Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ClothShop))
        {
            // The current action is cancelled and the screen is closed before the shop order is
            // queued, so the shop opens from a clean state.
            Game.instance.player[0].CancelCurrentAction();
            //de vuelta a la escena
            Out();

            //clear all the screens
            UIController.instance.HideAllScreens();
            //set the web shop to the clothing section
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Clothing;

            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
        }
    }
}
