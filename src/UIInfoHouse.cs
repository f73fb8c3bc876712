/*
 * Compares the current house with the next one and lets the player pay to move. FillData fills the
 * left panel from HouseData arrays indexed by Engine.current_house. Unless this is the last house,
 * it fills the right panel from index house+1 and enables the move button only when the narrative
 * allows the change and Money covers the next house's moneyReq. OnMoveButton asks for
 * confirmation, spends the money and, except when current_house is 1, advances the house, saves
 * and queues a move order to the door. The static changeHouse flag then makes later presses only
 * re-queue that move. In subscribes to the cancel input and OnDisable removes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DAO;

public class UIInfoHouse : UIGenericScreen
{
    /// <summary>
    /// Static, so its value is shared by every instance of this screen. It is set after a paid move
    /// and checked first by OnMoveButton.
    /// </summary>
    public static bool changeHouse = false;
    public Sprite[] spriteHomes;

    [Header("LEFT")]
    public Text titleCasa_izq;
    public Text precioAlq_izq;
    public Text numColab_izq;
    public Text cocina_izq;
    public Text estudiar_izq;
    public Text cursos_izq;
    public Text companeros_izq;
    public Text velInter_izq;

    public Image imageIzq;

    [Header("RIGHT")]
    public GameObject right_house;
    public Text titleCasa_der;
    public Text precioAlq_der;
    public Text numColab_der;
    public Text numInv_der;
    public Text cocina_der;
    public Text estudiar_der;
    public Text cursos_der;
    public Text asistenta_der;
    public Text companeros_der;
    public Text velInter_der;
    public Text req_text;

    public Image imageDer;

    [Header("CENTER")]
    public Button move_button;


    /// <summary>
    /// Objects destroyed with DestroyImmediate at the start of each FillData.
    /// </summary>
    List<GameObject> prosConts;


    public override void OnDisable()
    {
        base.OnDisable();
        // Balances the OnCancel subscription made in In, so repeated openings do not stack
        // handlers.
        InputEventManager.OnCancel -= OnButtonClose;
    }


    protected override void FillData()
    {
        if (Game.instance.loading)
        {
            return;
        }
        // Made visible again because OnMoveButton hides it after a paid move.
        move_button.gameObject.SetActive(true);

        int house = Game.instance.GetEngine().current_house;
        if (prosConts == null) prosConts = new List<GameObject>();
        if (prosConts.Count > 0)
        {
            foreach (GameObject go in prosConts)
            {
                GameObject.DestroyImmediate(go);
            }
        }

        titleCasa_izq.text = LocaleManager.getLiteral("_title_casa_" + house);
        precioAlq_izq.text = LocaleManager.formatMoney(HouseData.alquiler[house], 0);
        numColab_izq.text = HouseData.puestos[house].ToString();
        velInter_izq.text = HouseData.internet[house].ToString() + " Mbps";
        cocina_izq.text = LocaleManager.getLiteral(HouseData.food[house]);
        estudiar_izq.text = HouseData.study[house] ? LocaleManager.getLiteral("_yes") : LocaleManager.getLiteral("_no") ;
        cursos_izq.text = HouseData.courses[house] ? LocaleManager.getLiteral("_yes") : LocaleManager.getLiteral("_no");
        companeros_izq.text = HouseData.homemate[house] ? LocaleManager.getLiteral("_yes") : LocaleManager.getLiteral("_no");

        right_house.SetActive(true);

        // Starts disabled. Only the branch below that passes both checks turns it on.
        move_button.interactable = false;

        // The left sprite is left unchanged when the house index runs past spriteHomes.
        if (house < this.spriteHomes.Length)
        {
            imageIzq.sprite = this.spriteHomes[house];
        }





        //[MAXHouse] BLOCK
        if (house >= HouseData.alquiler.Length - 1)
        {
            // When house is the last index of alquiler there is no next house. The right panel is
            // hidden and the method stops before any house+1 access; for example, with 6 houses,
            // house 5 stops here.
            right_house.SetActive(false);

            return;
            
        }

        // The narrative check gates the move. When it passes, the button is enabled only if Money
        // reaches moneyReq[house+1]; for example, house 0 needs moneyReq[1].
        if (!Engine.Get().narrativa.CanAccessChangeHouse(house))
        {
            move_button.interactable = false;
        }
        else
        {
            bool conditions_1 = true;
            bool conditions_2 = Game.instance.GetEngine().Money >= HouseData.moneyReq[house+1];
            if (conditions_1 && conditions_2)
                move_button.interactable = true;

            // The requirement text turns green whenever the narrative check passes, even if the
            // money is short.
            req_text.color = new Color32(0, 135, 0, 255);
        }

        

        //MAXHouse Should completely ignore this part.
        if (house + 1 < this.spriteHomes.Length)
        {
                imageDer.sprite = this.spriteHomes[house + 1];
        }
      
        titleCasa_der.text = LocaleManager.getLiteral("_title_casa_" + (house + 1));
        precioAlq_der.text = LocaleManager.formatMoney(HouseData.alquiler[house + 1], 0);
        numColab_der.text = HouseData.puestos[house + 1].ToString();
        velInter_der.text = HouseData.internet[house + 1].ToString() + " Mbps";

        // Each house uses its own requirement key. House 0 shows the money needed, houses 1 to 3
        // show the balance values RequisitoSubscriptores_IrCasa3, Casa3_MinVideosTo_NewHouse and
        // Casa4_MinSelfiesMade, and house 4 shows no value. Any other index leaves req_text as it
        // was.
        switch (house)
        {
            case 0:
                req_text.text = LocaleManager.getLiteral("CambioCasa1_requisitos", "money", LocaleManager.formatMoney(HouseData.moneyReq[house + 1], 0));
                break;
            case 1:
                req_text.text = LocaleManager.getLiteral("CambioCasa2_requisitos", "amount", LocaleManager.formatNumber(DAO.DAOExcel.Game_balance_narrativa.RequisitoSubscriptores_IrCasa3.Value));
                break;
            case 2:
                req_text.text = LocaleManager.getLiteral("CambioCasa3_requisitos", "amount", LocaleManager.formatNumber(DAO.DAOExcel.Game_balance_narrativa.Casa3_MinVideosTo_NewHouse.Value));
                break;
            case 3:
                req_text.text = LocaleManager.getLiteral("CambioCasa4_requisitos", "amount", LocaleManager.formatNumber(DAO.DAOExcel.Game_balance_narrativa.Casa4_MinSelfiesMade.Value));
                break;
            case 4:
                req_text.text = LocaleManager.getLiteral("CambioCasa5_requisitos");
                break;
        }

        numInv_der.text = LocaleManager.formatNumber(HouseData.guests[house + 1]);
        cocina_der.text = LocaleManager.getLiteral(HouseData.food[house + 1]);
        estudiar_der.text = HouseData.study[house + 1] ? LocaleManager.getLiteral("_yes") : LocaleManager.getLiteral("_no");
        cursos_der.text = HouseData.courses[house + 1] ? LocaleManager.getLiteral("_yes") : LocaleManager.getLiteral("_no");
        asistenta_der.text = HouseData.xaxa[house + 1] ? LocaleManager.getLiteral("_yes") : LocaleManager.getLiteral("_no");
        companeros_der.text = HouseData.homemate[house + 1] ? LocaleManager.getLiteral("_yes") : LocaleManager.getLiteral("_no");
    }

    public void OnMoveButton()
    {


        // After a paid move, the button only re-queues the walk to the door, and only when no move
        // order is already queued, so repeated presses neither stack moves nor charge again.
        if (changeHouse == true)
        {

            if ( !Game.instance.player[0].QueueContainsAction(EOrderActions.OA_Move))
            {
                Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Move, Game.instance.player[0], (TDoor)Game.instance.tObjects.Find(o => o is TDoor)));
            }

            return;
        }


        // The callback reads current_house when OK is pressed rather than capturing it, so the
        // price is moneyReq of the house after the one current at that moment.
        UIController.instance.ShowConfirmPopup(LocaleManager.getLiteral("_confirm_move_house"), LocaleManager.getLiteral("_button_confirm"),LocaleManager.getLiteral("_button_cancel"), (bool ok ) =>
       {
           if (ok)
           {
               // SpendMoney's result gates everything. If it fails, the screen stays open and
               // nothing else changes.
               if (Engine.Get().SpendMoney(HouseData.moneyReq[Engine.Get().current_house + 1]))
               {
                   // The narrative event receives the house index before it is incremented.
                   Engine.Get().narrativa.OnChangeHouseEvent(Engine.Get().current_house);

                   if (Engine.Get().current_house == 1)
                   {
                   }
                   else
                   {
                       move_button.gameObject.SetActive(false);
                       // Incremented before saving, so the saved state and the tracked "House_"
                       // value already name the new house; for example, moving from 2 records
                       // "House_3".
                       Engine.Get().current_house++;

                       Engine.Get().save();
                       Game.instance.AutoSave();
                       Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Move, Game.instance.player[0], (TDoor)Game.instance.tObjects.Find(o => o is TDoor)));

                       changeHouse = true;
                       Engine.Get().TrackGameState("Progression_house_" + Engine.GetChannelType().ToString(), "House_" + Engine.Get().current_house);

                   }

                   Out();
               }
           }
       });
    }

    /// <summary>
    /// Ignored while the gamepad GUI is on an item of this screen. Otherwise the previous screen is
    /// restored, and this screen closes itself only if no other screen was shown.
    /// </summary>
    public void OnButtonClose ()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
        {
            return;
        }

        bool OtherScreenActive = UIController.instance.HideAndActiveLastScreen();
        if (OtherScreenActive == false)
            Out();
    }

    /// <summary>
    /// Refills on every open and subscribes to cancel after the callback has run.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In();
        FillData();
        if (callback != null) callback();

        InputEventManager.OnCancel += OnButtonClose;
    }
    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        if (callback != null) callback();

    }
}
