/*
 * Builds the instrument store list for the selected instrument family and validates purchases.
 * FillInstruments stops any fill still running before it starts cInstrumentFill again, so only one
 * rebuild is active at a time. The coroutine destroys the old boxes, fetches the store instruments
 * and the owned instruments, and creates one box per instrument, one per frame.
 * InstrumentItemSelected applies three checks in order: talent for the family, free slots per size
 * in the current house, and money. It then buys the instrument and rebuilds the list.
 */
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;

public class UIAllInstruments : UIGenericShop {

    [Header("Allconsoles")]
    public UIGenericShopItemBox originalConsoleItemBox;
    public Transform trConsolesContent;

    private InstrumentDAO.InstrumentFamilyType activeFilter;
    private List<UIGenericShopItemBox> instrumentItemBoxList;
    private Sprite rivalFace;
    private Coroutine fillRoutine;

    public void OnFilter(int index) {

        // The button index is cast straight to the family enum, so the button order must match the
        // enum values.
        activeFilter = (InstrumentDAO.InstrumentFamilyType)index;
        FillInstruments();
    }

    public override void ResetFilter() {

    }

    public override void backClicked() {
        
    }

    public override void InitShop() {
      
    }

    public override void InitShop(UIWebShopScreen _webShop) {
        
    }

    public override void FillShop() {
        FillInstruments();
        // Highlights the focus image of the currently selected tab after the refill starts.
        focusImages[currentTab].enabled = true;
    }

    private void FillInstruments() {
        if(this.gameObject.activeInHierarchy == true) {
            // Stopping the previous fill keeps two coroutines from interleaving and adding
            // duplicate boxes to the list.
            if (fillRoutine != null) {
                StopCoroutine(fillRoutine);
            }
            fillRoutine = StartCoroutine(cFillInstruments());
        }
    }

    public IEnumerator cFillInstruments() {

        // While the game is loading, the fill exits before the indicator or the list are touched.
        if (Game.instance.loading) {
            yield break;
        }

        loading.SetActive(true);

        if (rivalFace == null) {
            Game.instance.youtubeGen.GetPhoto(Narrativa.GetYoutuberController(), (photo, data) => { rivalFace = photo; }, rivalFace);
        }

        // Yielding one frame lets the loading indicator render first. The later yield lets the
        // deferred Destroy calls finish.
        yield return null;

        if (instrumentItemBoxList == null) {
            instrumentItemBoxList = new List<UIGenericShopItemBox>();
        }
        
        foreach (UIGenericShopItemBox go in instrumentItemBoxList) {
            Object.Destroy(go.gameObject);
        }
        instrumentItemBoxList.Clear();

        yield return null;

        List<Instrument_data> instruments = new Instrument_datas();
        // The empty list created above is replaced at once by the DAO result.
        instruments = InstrumentDAO.GetStoreInstrumentsByFamily(activeFilter);

        Instrument_datas instrumentsOwned = InstrumentDAO.GetOwnedInstruments();

        yield return null;

        foreach (Instrument_data instrument in instruments) {

            UIGenericShopItemBox box = GetInstrumentItemBox();

            Instrument_data instrAUX = instrument;

            box.imageItem.sprite = InstrumentDAO.GetInstrumentImage(instrument);
            box.title.text = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id);
            // The market-share text field is reused to show the experience bonus and the family
            // name, for example "+3" followed by the family name.
            box.textConsoleMarketShare.text = "+" + instrument.Instrument_experience + " " + InstrumentDAO.GetFamilyName((InstrumentDAO.InstrumentFamilyType)instrument.Instrument_family);
            box.SetPrice(instrument.Price);

            // An instrument is marked owned when any owned instrument shares its Id.
            if (instrumentsOwned.Find(o => o.Id == instrAUX.Id) != null) {
                box.ChangeState(UIGenericShopItemBox.itemState.owned);
            } else {
                box.ChangeState(UIGenericShopItemBox.itemState.normal);
            }

            box.purchaseObject = instrAUX;
            box.callbackPurchase = (box2) => InstrumentItemSelected((Instrument_data) box2.purchaseObject, box2);
            instrumentItemBoxList.Add(box);

            // Yielding after each box spreads instantiation over frames.
            yield return null;
        }

        yield return null;

        loading.SetActive(false);

        // Gamepad focus moves to the first box only when the list is not empty.
        if (GamepadGUIController.instance != null) {
            GamepadGUIController.instance.ResetPanel();
            if (instrumentItemBoxList.Count > 0) {
                GamepadGUIController.instance.SetFirstItem(instrumentItemBoxList[0].button);
            }
        } else {
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
        }
    }

    public void KillAux(GameObject destrozado) {
        Object.Destroy(destrozado);
    }

    /// <summary>
    /// We need to validate three aspects before we allow the player to buy an instrument
    /// First of all they need the proper talent to unlock that instrument
    /// Secondly we need to know if they have space in all the slots
    /// Then they need to have enough money, of course
    /// </summary>
    /// <param name="instrument"></param>
    /// <param name="go"></param>
    private void InstrumentItemSelected(Instrument_data instrument, UIGenericShopItemBox go) {
        bool allowedToBuy = true;
        // Without the Classico talent, Horns and Strings are blocked. Without Modernillo,
        // Groovebox and Drums are blocked. Every other family passes this check.
        bool bHasTalent = Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Classico);

        //First we check if the player has the minimal talent to buy that instrument
        if (bHasTalent == false) {
            if (instrument.Instrument_family == (long) InstrumentDAO.InstrumentFamilyType.Horns || instrument.Instrument_family == (long) InstrumentDAO.InstrumentFamilyType.Strings) {
                allowedToBuy = false;
            }
        }
        bHasTalent = Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Modernillo);

        if (bHasTalent == false) {
            if (instrument.Instrument_family == (long) InstrumentDAO.InstrumentFamilyType.Groovebox || instrument.Instrument_family == (long) InstrumentDAO.InstrumentFamilyType.Drums) {
                allowedToBuy = false;
            }
        }

        if (!allowedToBuy) {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_instrument_need_talent"));
            }
            // A rejected box is put back in the normal state.
            go.ChangeState(UIGenericShopItemBox.itemState.normal);
            return;
        }

        //Now we check if we have space for this instrument
        Instrument_datas pioneers = InstrumentDAO.GetPhysicalOwnedInstruments();

        // Both arrays are indexed by size value, with SMALL, MEDIUM and LARGE cast to int. Any
        // Instrument_size outside 0–2 would throw.
        int[] instrumentsArraySpaceNeeded = new int[3];
        int[] instrumentsArraySpaceFree = new int[3];

        // Free slots start at the current house's capacity for each size.
        instrumentsArraySpaceFree[(int)Instrument.SizeType.SMALL] = HouseData.smallInstrumentSpace[Game.instance.GetEngine().current_house];
        instrumentsArraySpaceFree[(int)Instrument.SizeType.MEDIUM] = HouseData.mediumInstrumentSpace[Game.instance.GetEngine().current_house];
        instrumentsArraySpaceFree[(int)Instrument.SizeType.LARGE] = HouseData.largeInstrumentSpace[Game.instance.GetEngine().current_house];

        // Every owned physical instrument except Micros uses one slot of its size.
        foreach (Instrument_data pioneer in pioneers) {
            if (pioneer.Instrument_family != (long)InstrumentDAO.InstrumentFamilyType.Micros) {
                instrumentsArraySpaceFree[pioneer.Instrument_size]--;
            }
        }

        //We don't need to compute space for pioneer instruments
        if (instrument.Instrument_family != (long)InstrumentDAO.InstrumentFamilyType.Micros) {
            // The new instrument needs one slot of its size. If it replaces an owned previous
            // instrument, that instrument's slot is freed. For example, with medium capacity 2 and
            // two mediums owned, free is 0. Buying a medium whose previous instrument is owned
            // raises free to 1, so it fits.
            instrumentsArraySpaceNeeded[instrument.Instrument_size]++;
            Instrument_data previousInstrument = pioneers.Find(o => o.Id == instrument.Previous_instrument);

            if (previousInstrument != null) {
                instrumentsArraySpaceFree[previousInstrument.Instrument_size]++;
            }
        }

        //Now we check the space availble, if we have enough space in all slots, we're good
        bool space = true;

        // Only sizes with a need are compared. A Micros instrument needs nothing, so it always
        // passes this check.
        for (int i = 0; i < 3; i++) {
            if (instrumentsArraySpaceNeeded[i] > 0 && instrumentsArraySpaceFree[i] < instrumentsArraySpaceNeeded[i]) {
                space = false;
            }
        }

        if (!space) {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_instrument_space_text"));
            }
            return;
        }

        //Finally, check if we have enough money to buy the instrument
        if (instrument.Price > Game.instance.GetEngine().Money) {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
            }
            return;
        }

        Game.instance.GetEngine().purchaseInstrument(instrument);
        // Rebuilding the list shows the new instrument as owned.
        FillInstruments();

        SoundManager.playSound("tienda_comprar");
    }

    public void OnInstrumentsPurchaseClicked() {
        Debug.LogError("NO CART AVAILABLE");
    }

    private UIGenericShopItemBox GetInstrumentItemBox() {
        GameObject box = (GameObject)Instantiate(originalConsoleItemBox.gameObject);
        box.transform.SetParent(trConsolesContent, false);
        box.SetActive(true);
        UIGenericShopItemBox itemScript = box.GetComponent<UIGenericShopItemBox>();
        return itemScript;
    }

}
