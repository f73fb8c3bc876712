/*
 * Kitchen utensil object that offers a circular-menu action to record a cooking-technique video
 * and that, while a player uses it, lends parts of its hierarchy to the player's hook transforms.
 * StartAnimation snapshots every transform under the utensil, moves hook-named parts onto the
 * PlayerStateManager's HookExtern transforms and turns on the child animators that Awake turned
 * off. StopAnimation should follow with the same manager: it pulls everything off the hooks and
 * writes the snapshot back. The menu option and CheckOutline share one condition, so the outline
 * shows only when the option would be offered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UICircularMenu;
using static UtensilioDAO;

/// <summary>
/// Clase base de algunos de los utensilios presentes en la cocina.
/// </summary>
public class TGenericUtensilio : TActionObject
{
    /// <summary>
    /// Cached in Awake and used by SetParent and the animation methods instead of reading transform
    /// and gameObject each time.
    /// </summary>
    Transform myTransform;
    GameObject myGameObject;
    [Header("Generic Utensilio Cocina")]
    public Utensilio utensilio;
    /// <summary>
    /// Combined with the utensilio number in GetUniqueID.
    /// </summary>
    public int group;
    public Transform trDuoPassive;
    public CameraWebCamRealtimeRT cameraWebRT;

    /// <summary>
    /// Parallel arrays filled by StartAnimation: entry i of the copies holds the values of
    /// transform i, and StopAnimation relies on that pairing to restore each one.
    /// </summary>
    private TransformCopy[] childrenValuesPREAnimation;
    private Transform[] childrenPREAnimation;

    private Animator[] myAnimators;
    public override void Awake()
    {
        myGameObject = gameObject;
        myTransform = transform;
        base.Awake();
        hasUpdate = false;

        // Every Animator in the hierarchy starts inactive, so nothing animates until
        // StartAnimation turns them back on.
        myAnimators = GetComponentsInChildren<Animator>();
        for (int i = 0;i<myAnimators.Length;i++)
        {
            if (myAnimators[i])
            {
                myAnimators[i].gameObject.SetActive(false);
            }
        }
    }
    public override void Start()
    {
        base.Start();
        literalName = UtensilioDAO.GetUtensilioName((int)utensilio);
    }
    public override bool CheckOutline()
    {
        if (Engine.Get() != null)
        {
            if (Engine.Get().IsSelectedYoutuberInteractable() && canDoClick)
            {
                // Same condition that adds the recording option in ClickedObject: outside the
                // tutorial, not on a TChefDesk, and with the RepasandoTecnicas talent unlocked.
                if (!Engine.Get().tutorial.istutorialActive && !(this is TChefDesk) && Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.RepasandoTecnicas))
                {
                    return true;
                }
            }
        }
        return false;
    }
    public override void MyUpdate()
    {
        base.MyUpdate();
    }
    public override CameraWebCamRealtimeRT GetCameraWebcamController()
    {
        return cameraWebRT;
    }

    public override int GetUniqueID()
    {
        // Concatenates the decimal digits rather than adding: group 3 and utensilio 12 give the
        // string "312" and so 312.
        return int.Parse(group.ToString() + ((int)utensilio).ToString());
    }

    /// <summary>
    /// Pone el padre del utensilio en la jerarquía
    /// </summary>
    /// <param name="parent">Padre del utensilio</param>
    public void SetParent(Transform parent)
    {
        // Passing false keeps the local values, which are then reset so the utensil sits exactly
        // on the parent's origin at unit scale.
        myTransform.SetParent(parent,false);
        myTransform.localPosition = Vector3.zero;
        myTransform.localRotation = Quaternion.identity;
        myTransform.localScale = Vector3.one;
        myGameObject.SetActive(true);
    }

    /// <summary>
    /// Comienza la animación del utensilio (en algunos en específico)
    /// </summary>
    /// <param name="manager">PlayerStateManager de la persona que lo está usando</param>
    public void StartAnimation(PlayerStateManager manager)
    {
        if (!myGameObject.activeSelf)
        {
            myGameObject.SetActive(true);
        }

        var _cocina_utensilio = UtensilioDAO.GetUtensilio((int)utensilio);

        // Passing true includes inactive objects, and the list also holds the utensil's own
        // transform.
        var tempoB = GetComponentsInChildren<Transform>(true);

        childrenValuesPREAnimation = new TransformCopy[tempoB.Length];
        childrenPREAnimation = tempoB;

        for (int i = 0; i < tempoB.Length; i++)
        {
            childrenValuesPREAnimation[i] = new TransformCopy(tempoB[i]);
        }

        // childCount counts direct children only; with two or more children, the hook-named parts
        // go to the player while the utensil itself stays put.
        if (myTransform.childCount > 1)
        {
            foreach (var child in tempoB)
            {
                // Matching is case-insensitive and by substring, so a child named
                // "Knife_Hook_Extern1" goes to HookExtern1 and is zeroed there.
                if (child.name.ToLower().Contains("hook_extern1"))
                {
                    child.SetParent(manager.HookExtern1,false);
                    TransformCopy.GoToZero(child);
                }
                if (child.name.ToLower().Contains("hook_extern2"))
                {
                    child.SetParent(manager.HookExtern2,false);
                    TransformCopy.GoToZero(child);
                }
                if (child.name.ToLower().Contains("hook_extern5"))
                {
                    child.SetParent(manager.HookExtern5, false);
                    TransformCopy.GoToZero(child);
                }
                if (child.name.ToLower().Contains("hook_extern6"))
                {
                    child.SetParent(manager.HookExtern6, false);
                    TransformCopy.GoToZero(child);
                }
            }

            // With a non-positive Size, the utensil also moves to the player's world position and
            // rotation, keeping its current parent.
            if (_cocina_utensilio.Size <= 0)
            {
                myTransform.position = manager.transform.position;
                myTransform.rotation = manager.transform.rotation;
            }
        }
        else
        {
            // With at most one child and a non-positive Size, the whole utensil is hung on
            // HookExtern1, and the hook's own local transform is zeroed too.
            if (_cocina_utensilio.Size <= 0)
            {
                SetParent(manager.HookExtern1);
                TransformCopy.GoToZero(manager.HookExtern1);
                TransformCopy.GoToZero(myTransform);
            }
        }

        for (int i = 0; i < myAnimators.Length; i++)
        {
            if (myAnimators[i])
            {
                myAnimators[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Para la animación del utensilio (en algunos en específico)
    /// </summary>
    /// <param name="manager">PlayerStateManager de la persona que lo está usando</param>
    public void StopAnimation(PlayerStateManager manager)
    {
        // Unity's null check also catches a destroyed manager or utensil.
        if (manager == null) return;
        if (myTransform == null) return;

        for (int i = 0; i < myAnimators.Length; i++)
        {
            if (myAnimators[i])
            {
                myAnimators[i].gameObject.SetActive(false);
            }
        }

        if (manager.HookExtern1 != null)
        {
            // Takes the first child other than the utensil itself, because each SetParent takes it
            // out of the hook; this empties the hook of everything else in it, including objects
            // the utensil did not put there.
            int hookIndex = 0;
            while (manager.HookExtern1.childCount > hookIndex)
            {
                var hooked = manager.HookExtern1.GetChild(hookIndex);
                if (hooked == myTransform) { hookIndex++; continue; }
                hooked.SetParent(myTransform,false);
            }
        }
        // Always takes child 0 because each SetParent removes it from the hook; like HookExtern1,
        // this empties the hook of everything in it.
        if (manager.HookExtern2 != null)
        {
            while (manager.HookExtern2.childCount > 0)
            {
                manager.HookExtern2.GetChild(0).SetParent(myTransform, false);
            }
        }
        if (manager.HookExtern5 != null)
        {
            while (manager.HookExtern5.childCount > 0)
            {
                manager.HookExtern5.GetChild(0).SetParent(myTransform, false);
            }
        }
        if (manager.HookExtern6 != null)
        {
            while (manager.HookExtern6.childCount > 0)
            {
                manager.HookExtern6.GetChild(0).SetParent(myTransform, false);
            }
        }

        // Runs after the hooks are emptied, so parts brought back from a hook with their local
        // values get their saved pre-animation values written over them.
        if (myGameObject != null && childrenValuesPREAnimation != null)
        {
            // Restore pairs each saved value with the transform it was taken from.
            var tempoB = childrenPREAnimation;

            // Min and the null check tolerate transforms destroyed since the snapshot was taken.
            for (int i = 0;i < Mathf.Min(childrenValuesPREAnimation.Length, tempoB.Length);i++)
            {
                if (tempoB[i] != null)
                {
                    childrenValuesPREAnimation[i].Assign(tempoB[i]);
                }
            }
        }
    }
    public override void ClickedObject(Vector3 world)
    {
        if (!Engine.Get().IsSelectedYoutuberInteractable()) { return; }
        base.ClickedObject(world);
        if (!canDoClick) { return; }

        // The menu opens only when this list holds an option, so without the talent a click shows
        // nothing.
        var options = new List<MenuData>();

        if (!Engine.Get().tutorial.istutorialActive && !(this is TChefDesk) && Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.RepasandoTecnicas))
        {
            options.Add(new MenuData(LocaleManager.getLiteral("cook_record_tecnica_culinaria"), 1));
        }

        if (options.Count > 0)
        {
            UISpawner.CreateMenu(world, options.ToArray(), OnActionClicked, this, null, null);
        }
    }

    private void OnActionClicked(int index)
    {
        NotClickedObject();
        // -1 ends here, after NotClickedObject has already run.
        if (index == -1) { return; }

        if (index == 1) // GRABAR TECNICA CULINARIA
        {
            UICookingCollection.MultiplayerVideoPending = false;
            // This local utensilio shadows the field: it holds the DAO record, while
            // this.utensilio is the enum value.
            var utensilio = UtensilioDAO.GetUtensilio((int)this.utensilio);

            // Cancels the working video, the first queued OA_CreateVideo order and a current
            // OA_CreateVideo order, so the new recording is the only video order for player 0.
            Engine.Get().CancelCurrentWorkingVideo(Game.instance.player[0].youtuber.GetID());
            var existOrder = Game.instance.player[0].actionQueue.Find(a => a.order == EOrderActions.OA_CreateVideo);
            if (existOrder != null)
            {
                Game.instance.player[0].CancelCurrentAction(existOrder.id);
            }
            if (Game.instance.player[0].currentOrderQueue != null)
            {
                if (Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_CreateVideo)
                {
                    Game.instance.player[0].CancelCurrentAction();
                }
            }

            // The video is built from the active channel, the engine's youtuber and the utensil
            // record, registered with the engine and advanced one step before the player is
            // ordered to work on it.
            VideoMakerCocina videoMaker = new VideoMakerCocina(VideoMaker.VideoType.RepasandoTecnica, (int)ChannelDAO.getChannel().Id, Engine.Get().youtuber.GetID(), null, utensilio, null); ;
            Game.instance.GetEngine().videoMaker.Add(videoMaker);

            //Crear el vídeo
            videoMaker.NextStep();

            //El jugador debe realizar esta acción
            OrderQueue order = new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0], this);
            order.playerIsActive = true;
            Game.instance.player[0].EnqueueAction(order);
        }
    }
}
