/*
 * Builds the technology shop list and buys technologies. A fill coroutine, restarted by FillShop,
 * SetFilter, the console dropdown and each purchase, destroys the old boxes, picks technologies
 * for the current house and channel type, optionally narrows them to one model, and finds the
 * highest level the active group owns in each model. Items are sorted by model then level, and a
 * box appears when it is owned or is the next level up, with extra narrative and talent rules;
 * each box gets price, image, stars and render points. ItemSelected charges the price, buys for
 * the targeted group and rebuilds the whole list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UINewejjShop : UIGenericShop
{
    public UIGenericShopItemBox originalItemBox;
    public Transform trNewejjContent;
    public Dropdown newejjConsole;

    public Sprite[] rewardImages;
    public GameObject chromaFilter;

    public Animator animCarritoText;

    class NewejjItemCart
    {
        public DAO.Technology_item tech;
        public UIGenericShopItemBox go;

        public NewejjItemCart(DAO.Technology_item _tech, UIGenericShopItemBox _go)
        {
            tech = _tech;
            go = _go;
        }
    }

    /// <summary>
    /// Model number to owned technologies in purchase state 3 or 4; rebuilt on each fill and used
    /// only to find the highest owned level per model.
    /// </summary>
    Dictionary<int, List<DAO.Technology_item>> dictOfModelItem;
    List<UIGenericShopItemBox> genericItemBoxList;

    /// <summary>
    /// -1 keeps all models, any other value keeps only that model; ResetFilter restores -1 without
    /// refilling.
    /// </summary>
    int filter = -1;

    public override void ResetFilter()
    {
        filter = -1;
    }

    public override void InitShop()
    {
    }

    public override void InitShop(UIWebShopScreen _webShop)
    {        
    }

    public override void backClicked()
    {

    }

    public override void FillShop()
    {
        Debug.Log("inicio");
        FillNewejj();
    }

    void FillNewejj()
    {
        // Cancels a fill in progress before starting another; no fill starts while the object is
        // inactive.
        StopAllCoroutines();
        if (gameObject.activeSelf)
        {
            StartCoroutine(cFillNewejj());
        }

    }

    public IEnumerator cFillNewejj()
    {


        if (Game.instance.loading)
        {
            yield break;
        }

        // Unlike the decoration shop, a missing loading indicator is tolerated here.
        if (loading != null)
        {
            loading.SetActive(true);
        }

        gameObject.SetActive(true);

        Vector3 old = trNewejjContent.localPosition;
        trNewejjContent.localPosition = new Vector3(old.x, 0, old.z);
        
        if (genericItemBoxList == null)
        {
            genericItemBoxList = new List<UIGenericShopItemBox>();
        }

        foreach (UIGenericShopItemBox uiGenericShopItemBox in genericItemBoxList)
        {
            if(uiGenericShopItemBox != null)
                Destroy(uiGenericShopItemBox.gameObject);
        }

        genericItemBoxList.Clear();
        yield return null;
        DAO.Technology_items techs = new DAO.Technology_items();
        DAO.Technology_owneds techs_owned = TechnologyDAO.GetAllOwneds();

        DAO.Technology_items techsAll = TechnologyDAO.GetAll();
        // The predicate passed to FillData accepts items whose house number is at most the current
        // house and whose channel type is -1 or the current channel type.
        techs.FillData(delegate (DAO.Technology_item o) { return ((o.Num_house <= Engine.Get().current_house) && (o.Channel_type == -1 || o.Channel_type == (int)Engine.GetChannelType())); });
        yield return null;
        List<DAO.Technology_item> filteredTech;
        // With no filter, filteredTech is the same list as techs, so the later Sort reorders techs
        // itself.
        if (filter < 0)
        {
            filteredTech = techs;
        }
        else
        {
            filteredTech = techs.FindAll(delegate (DAO.Technology_item o) { return o.Model == filter; });
        }

        yield return null;

        // The chroma filter control is visible only for the Music channel type.
        if (chromaFilter != null)
        {
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            {
                chromaFilter.SetActive(true);
            }
            else
            {
                chromaFilter.SetActive(false);
            }
        }

        // Group of the first player's current order target; stays 0 when any link in that chain is
        // missing.
        int idGroup = 0;
        if(Game.instance && Game.instance.player != null && Game.instance.player.Length > 0 && Game.instance.player[0] != null && Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.targetObject != null)
        {
            idGroup = Game.instance.player[0].currentOrderQueue.targetObject.GetGroup();
        }
                
        DAO.Technology_items mobilesavailable = TechnologyDAO.GetActiveMobiles();
        List<DAO.Technology_item> chromasAvailable = TechnologyDAO.GetActiveCromas();

        // Owned records of this group, plus any owned record whose technology is in the active
        // chroma or mobile lists, whatever its group.
        List<DAO.Technology_owned> ownedGroup = techs_owned.FindAll(
            delegate (DAO.Technology_owned ow) {
                return ( ow != null && ( ow.Id_group == idGroup || 
                                            chromasAvailable.Find(delegate (DAO.Technology_item ch) { return ( ch != null && ch.Id == ow.Id_technology); }) != null || 
                                            mobilesavailable.Find(delegate (DAO.Technology_item mobi) { return (mobi != null && mobi.Id == ow.Id_technology); }) != null)); 
            });

        dictOfModelItem = new Dictionary<int, List<DAO.Technology_item>>();

        for (int i = 0; i < ownedGroup.Count; i++)
        {
            if(ownedGroup[i] == null)
            {
                continue;
            }

            // Only purchase states 3 and 4 count toward the highest level; other records in
            // ownedGroup still mark a box as owned further down.
            if (ownedGroup[i].Purchasestate != 4 && ownedGroup[i].Purchasestate != 3)
            {
                continue;
            }            

            // Maps the owned record to its technology and files it under that technology's model.
            DAO.Technology_item iItem = techsAll.Find(delegate (DAO.Technology_item t) { return t.Id == ownedGroup[i].Id_technology; });
            if(!dictOfModelItem.ContainsKey((int)iItem.Model))
            {
                dictOfModelItem.Add((int)iItem.Model, new List<DAO.Technology_item>{iItem});
            }
            else
            {
                dictOfModelItem[(int)iItem.Model].Add(iItem);
            }
            yield return null;            
        }

        // Orders by model, then by level within a model; e.g. model 2 level 3 sorts before model 3
        // level 0.
        filteredTech.Sort(delegate (DAO.Technology_item x, DAO.Technology_item y) {
            int f = x.Model.CompareTo(y.Model);
            if (f == 0)
            {
                f = x.Model_level.CompareTo(y.Model_level);
            }
            return f;
        });

        for (int i = 0; i < filteredTech.Count; i++)
        {
            DAO.Technology_item iTech = filteredTech[i];
            if(iTech == null)
            {
                continue;
            }

            bool show = true;

            int iModelLevel = (int)iTech.Model_level;
            // Starts at 0, or -1 for model 9, then rises to the highest owned level in the model.
            // The -1 lets model 9 level 0 count as next when nothing is owned; for other models
            // nothing owned leaves 0, so level 1 is next and level 0 shows only if owned.
            int greaterModelLevel = 0;
            if(iTech.Model == 9)
            {
                greaterModelLevel = -1;
            }  

            if (dictOfModelItem.ContainsKey((int)iTech.Model))
            {
                for(int c = 0; c < dictOfModelItem[(int)iTech.Model].Count; c++)
                {
                    if (dictOfModelItem[(int)iTech.Model][c].Model_level > greaterModelLevel)
                    {
                        greaterModelLevel = (int)dictOfModelItem[(int)iTech.Model][c].Model_level;
                    }
                }
            }

            // Owned check uses ownedGroup, so records outside states 3 and 4 also count here.
            bool alreadyHas = ownedGroup.Find(delegate (DAO.Technology_owned o) { return (o.Id_technology == iTech.Id); }) != null;
            bool hasPrevious = false;


            // For model 2, from a highest level of 0, 1, 4 or 5 the next level is one up; from 2
            // it is 4 and from 6 it is 8; from 3, 7 or any other level no next level is offered,
            // e.g. highest 2 shows level 4 but hides 3 unless owned.
            if (iTech.Model == 2 && (greaterModelLevel == 0 || greaterModelLevel == 1 || greaterModelLevel == 4 || greaterModelLevel == 5))
            {
                hasPrevious = (iModelLevel - 1 == greaterModelLevel);
            }
            else if (iTech.Model == 2 && greaterModelLevel == 2)
            {
                hasPrevious = (iModelLevel == 4);
            }
            else if (iTech.Model == 2 && greaterModelLevel == 6)
            {
                hasPrevious = (iModelLevel == 8);
            }
            else if (iTech.Model != 2)
            {
                hasPrevious = (iModelLevel - 1 == greaterModelLevel);
            }
            
            // Visible if owned or next in line.
            show = alreadyHas || hasPrevious;
                

            // Model 8 levels 1 to 3 are dropped when their narrative check fails, even if owned;
            // this runs before the model 8 exception below.
            if (iTech.Model == 8 && iTech.Model_level == 1 && !Engine.Get().narrativa.CanAccessBlackBerry())
            {
                continue;
            }
            else if (iTech.Model == 8 && iTech.Model_level == 2 && !Engine.Get().narrativa.CanAccessIPhone())
            {
                continue;
            }
            else if (iTech.Model == 8 && iTech.Model_level == 3 && !Engine.Get().narrativa.CanAccessSamsung())
            {
                continue;
            }

            // On the Music channel, model 9 level 0 is forced visible once the VideoClip talent
            // has progress.
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music && iTech.Model == 9 && iTech.Model_level == 0)
            {
                if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.VideoClip))
                {
                    show = true;
                }
            }

            //always show mobiles
            if ( !show && iTech.Model != 8)
            {
                continue;
            }
            
            UIGenericShopItemBox box = GetItemBox();
            box.title.text = TechnologyDAO.GetItemName(iTech);
            box.SetPrice(TechnologyDAO.GetTechPrice(iTech));
            box.imageItem.sprite = AssetsLoader.Instance.GetImage(iTech.Image_path).sprite;
            int renderPoints = (int)iTech.Reward_rendering;
            // Level plus one, e.g. level 2 lights three stars; the level must stay below the
            // starsQuality length. All stars are cleared first so only the first numStars stay on.
            int numStars = (int)iTech.Model_level + 1;

            foreach(Image star in box.starsQuality)
            {
                star.gameObject.SetActive(false);
            }
            for (int ns = 0; ns < numStars; ns++)
            {
                box.starsQuality[ns].gameObject.SetActive(true);
            }
            box.renderPoints.text = renderPoints.ToString();

            // Uses the same group-filtered records as alreadyHas, so an owned item shows the owned
            // state even outside states 3 and 4.
            if (ownedGroup.Find(delegate (DAO.Technology_owned o) { return (o.Id_technology == iTech.Id); }) != null)
            {
                box.ChangeState(UIGenericShopItemBox.itemState.owned);
            }
            else
            {
                box.ChangeState(UIGenericShopItemBox.itemState.normal);
            }

            box.purchaseObject = iTech;
            box.callbackPurchase =
                delegate (UIGenericShopItemBox box2) {
                    ItemSelected((DAO.Technology_item)box2.purchaseObject, box2);
                };

            genericItemBoxList.Add(box);

            // One item per frame, as in the other fill steps.
            yield return null;
        }

        if (loading != null)
        {
            loading.SetActive(false);
        }
        // Gamepad focus is reset and set only when at least one box was created.
        if (GamepadGUIController.instance != null && genericItemBoxList.Count > 0)
        {
            GamepadGUIController.instance.ResetPanel();
            GamepadGUIController.instance.SetFirstItem(genericItemBoxList[0].button);
        }
    }

    /// <summary>
    /// Stores the model and rebuilds the list at once.
    /// </summary>
    public void SetFilter(int i)
    {
        filter = i;
        FillNewejj();
    }

    public void KillAux(GameObject destrozado)
    {
        GameObject.Destroy(destrozado);
    }

    void ItemSelected(DAO.Technology_item tech, UIGenericShopItemBox go)
    {

        // Same price source as the box shows; equal money is enough.
        if (TechnologyDAO.GetTechPrice(tech) <= Game.instance.GetEngine().Money)
        {
            // Group of the player whose id matches the youtuber's current order target, or 0 when
            // there is no order or target; the fill instead reads player[0].
            int groupid = 0;
            if(Game.instance.GetPlayerFromId(Engine.Get().youtuber.GetID()).currentOrderQueue != null && Game.instance.GetPlayerFromId(Engine.Get().youtuber.GetID()).currentOrderQueue.targetObject != null)
            {
                groupid = Game.instance.GetPlayerFromId(Engine.Get().youtuber.GetID()).currentOrderQueue.targetObject.GetGroup();
            }

            Game.instance.GetEngine().PurchaseTech(tech, groupid);
            // Rebuilds the whole list rather than one box, since a purchase changes the highest
            // owned level and so which next level is shown.
            FillNewejj();
            SoundManager.playSound("tienda_comprar");
        }
        else if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
        {
            UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
        }
    }

    void ItemSelectedMobile(DAO.Gaming_platform mobile, UIGenericShopItemBox go)
    {
    }

    /// <summary>
    /// Clones the template into the content, without keeping its world position, and activates it.
    /// </summary>
    UIGenericShopItemBox GetItemBox()
    {
        GameObject newGameObject = (GameObject)Instantiate(originalItemBox.gameObject);
        newGameObject.transform.SetParent(trNewejjContent, false);
        newGameObject.SetActive(true);

        return newGameObject.GetComponent<UIGenericShopItemBox>();
    }

    /// <summary>
    /// Rebuilds the list with the current filter unchanged.
    /// </summary>
    public void OnDropdownConsoleChanged()
    {
        FillNewejj();
    }
}
