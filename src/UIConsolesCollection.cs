/*
 * Screen listing the console collection with close and shop buttons. The shop button is shown and
 * works only once the ConsolesShop progress element is reached, and closing starts the games shelf
 * camera transition unless the game is loading.
 */
using UnityEngine;
using UnityEngine.UI;




public class UIConsolesCollection : UIGenericScreen
{
    public UnityEngine.UI.Button shopButton;

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnButtonClose()
    {
        Out();
    }

    public void OnButtonShop()
    {

        // Closes this screen and queues a shop order with the store preset to consoles.
        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ConsolesShop))
        {
            Out();
            UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Consoles;
            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
        }
    }


    public override void In(delegate_InFinished callback = null)
    {
        base.In();

        if (callback != null)
            callback();


        // The callback has already run; while loading, the shop button keeps its previous state.
        if (Game.instance.loading)
            return;

        //El botón sólo lo mostramos si hemos conseguido consolas para no desanimar al jugador
        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ConsolesShop))
        {
            shopButton.gameObject.SetActive(true);
        }
        else
        {
            shopButton.gameObject.SetActive(false);
        }
    }
    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();

        if (!Game.instance.loading)
        {
            Game.instance.GetEngine().gamesShelf.StartCloseCameraTransition();
        }

        if (callback != null)
            callback();

       
    }


}
