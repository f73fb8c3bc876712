/*
 * Base class for clickable world objects. ClickedObject and NotClickedObject close any open menu,
 * and CheckOutline decides whether the object may be highlighted. Start adds the outline component
 * that subclasses use.
 */
using UnityEngine;

public class TActionObject : TObject, IInteractable
{
    [Header("Action Object")]
    public Transform trStart;
    public GameObject goCameraWhenUsed;
    public string literalName;
    public bool canDoClick = true;


    public virtual void ClickedObject(Vector3 world) {
        UISpawner.RemoveMenu(-1);
        UIController.instance.uiGame.HideIconTutorialMobile();
    }

    public virtual void NotClickedObject() {
        UISpawner.RemoveMenu(-1);
    }

    public virtual bool CheckOutline() {
        // && binds tighter than ||, so this returns false when an engine exists and the selected
        // youtuber can't interact, or whenever canDoClick is false.
        if(Engine.Get() != null && !Engine.Get().IsSelectedYoutuberInteractable() || !canDoClick) { return false; }
        
        return true;
    }

    public override void Start()
    {
        if(!(this is TPlayer) && !(this is TBasicPCBuyer) && GetComponent<OutlineObject>() == null)
            gameObject.AddComponent<OutlineObject>();
    }
}
