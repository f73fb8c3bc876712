/*
 * Job board screen. FillData creates one workbox prefab per daily job under workContainer and
 * gives gamepad focus to the first box's accept button. It also adds a hover trigger that shows
 * GotoText only while that button is interactable. The boxes are destroyed on disable, so each
 * opening rebuilds the list. UIWorkBox passes the static lastSelectedDoor when it enqueues a job.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIWork : UIGenericScreen
{
    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= this.ButtonClose;
        this.DeleteChildren(this.workContainer);
    }

    private void DeleteChildren(Transform t)
    {
        // Children are gathered first and destroyed afterwards; Destroy is deferred, so they
        // remain under workContainer until later in the frame.
        List<GameObject> list = new List<GameObject>();
        foreach (object obj in t)
        {
            Transform transform = (Transform)obj;
            list.Add(transform.gameObject);
        }
        list.ForEach(delegate(GameObject child)
        {
            UnityEngine.Object.Destroy(child);
        });
    }

    protected override void FillData()
    {
        if (Game.instance.loading)
        {
            return;
        }
        // Boxes are cleared only on disable, so calling FillData again while the screen is enabled
        // appends a second set.
        WorkData.Work[] dailyJobs = Game.instance.GetEngine().jobs.GetDailyJobs();
        Selectable selectable = null;
        int jobIndex = 0;
        foreach (WorkData.Work work in dailyJobs)
        {
            UIWorkBox boxItem = this.GetBoxItem(work.literal);
            boxItem.Init(work);
            // Only the first job's button becomes the gamepad start item; with no jobs, null is
            // passed to SetFirstItem.
            if (jobIndex == 0 && GamepadGUIController.instance != null)
            {
                selectable = boxItem.buttonAccept;
            }
            EventTrigger eventTrigger = boxItem.buttonAccept.GetComponent<EventTrigger>();
            // The hover entry is added only when the button has no EventTrigger yet, so a prefab
            // that already carries one gets no hover handling here.
            if (eventTrigger == null)
            {
                eventTrigger = boxItem.buttonAccept.gameObject.AddComponent<EventTrigger>();
                EventTrigger.Entry entry = new EventTrigger.Entry();
                entry.eventID = EventTriggerType.PointerEnter;
                // boxItem is declared inside the loop, so each handler reads the interactable
                // state of its own box.
                entry.callback.AddListener(delegate(BaseEventData data)
                {
                    Debug.Log("entrando:" + boxItem.buttonAccept.interactable);
                    if (boxItem.buttonAccept.interactable)
                    {
                        this.GotoText.SetActive(true);
                    }
                    else
                    {
                        this.GotoText.SetActive(false);
                    }
                });
                eventTrigger.triggers.Add(entry);
            }
            jobIndex++;
        }
        GamepadGUIController.instance.ResetPanel();
        GamepadGUIController.instance.SetFirstItem(selectable);
    }

    private UIWorkBox GetBoxItem(string workName)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.workboxPrefab, Vector3.zero, Quaternion.identity);
        // Passing false for worldPositionStays keeps the prefab's local layout values under the
        // container.
        gameObject.transform.SetParent(this.workContainer, false);
        gameObject.SetActive(true);
        return gameObject.GetComponent<UIWorkBox>();
    }

    public override void In(UIGenericScreen.delegate_InFinished callback = null)
    {
        base.In(null);
        this.FillData();
        if (callback != null)
        {
            callback();
        }
        InputEventManager.OnCancel += this.ButtonClose;
    }

    public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {
        base.Out(null);
        if (callback != null)
        {
            callback();
        }
    }

    public void ButtonClose()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(base.gameObject))
        {
            return;
        }
        this.Out(null);
    }

    public GameObject workboxPrefab;

    public Transform workContainer;

    public GameObject GotoText;

    public static TDoor lastSelectedDoor;
}
