/*
 * Queues toast notifications and feeds them one at a time to a single UINotification. Enqueueing
 * first fetches a profile photo and adds the item only inside that callback. The toast calls
 * ShowNextNotification when it disables, which chains through the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DAO;

public class UINotificationsManager : MonoBehaviour
{
	public UINotification notification;

    private Queue<UINotification.Data> queueNotifications = new Queue<UINotification.Data>();
    
    private float last_time_show;

    void OnEnable()
    {
        queueNotifications = new Queue<UINotification.Data>();
    }

    void OnDisable()
    {
        queueNotifications.Clear();
        notification.Hide();
    }

    public void Init()
    {
        queueNotifications = new Queue<UINotification.Data>();
        if (notification != null)
            notification.Hide();
    }

    public void EnqueueNotification(UINotification.Data data, YoutuberController _you = null)
    {
        // Marriage notices are recognised by their localized text and their type. They are the
        // only ones let through in the wedding scene.
        bool isMarried = data.des == LocaleManager.getLiteral("_noti_new_relation_Married") && data.type == UINotification.EType.RELATION_CHANGE;

        if (Game.instance == null ||
            (Loader.ActualScene == Loader.Escenario.Boda && !isMarried))
            return;

        if (data.type == UINotification.EType.SOCIAL_NETWORK_POST)
            return;

        if (_you == null)
            _you = Engine.Get().youtuber;
        // The item is enqueued in the photo callback, so queue order follows callback completion.
        // The fetched photo is used only when the data has no sprite of its own.
        Game.instance.youtubeGen.GetPhoto(_you, (Sprite s, Object d) => {
            if (data.sprite == null)
            {
                data.sprite = s;
            }

            queueNotifications.Enqueue(data);

            // Shows at once if the toast is idle or the last show was more than 10 seconds ago.
            // For example, after a show at 100 s, a new item at 105 s waits, while one at 111 s
            // replaces the current toast.
            if (!notification.isActiveAndEnabled || Time.realtimeSinceStartup - last_time_show > 10)
            {
                ShowNextNotification();
            }
        }, null);
    }

    public void ShowNextNotification()
    {
        if (queueNotifications.Count == 0)
        {
            return;
        }

        // Real time keeps the 10-second check independent of game pause and time scale.
        last_time_show = Time.realtimeSinceStartup;

        notification.Show(queueNotifications.Dequeue());
    }
}
