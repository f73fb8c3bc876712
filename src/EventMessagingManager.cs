/*
 * Type-keyed event bus. A sender builds an instance of a GameEvent subclass and passes it to
 * TriggerEvent, which runs every listener registered for that exact runtime type. Each caller
 * delegate is wrapped in an untyped EventDelegate, and the wrapper is chained into one multicast
 * delegate per event type. delegateLookup maps each caller delegate to its wrapper so it can be
 * found and removed later. Delayed events wait in a static list sorted by due time, and a
 * one-second poll started in Awake drains that list. Without an instance, registrations are
 * skipped after the Instance getter logs an error, and triggers only log a warning.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = System.Object;

public class EventBufChange : EventMessagingManager.GameEvent
{
    public float duration;
    public float mod;

    public EventBufChange(float _d, float _m)
    {
        duration = _d;
        mod = _m;
    }
}

public class EventHideBar : EventMessagingManager.GameEvent
{
    public EventHideBar() {}
}

public class EventChangeChannelStatus : EventMessagingManager.GameEvent
{
    public float content;
    public float publications;
    public float events;
    public float totalcontent;
    public float totalpublications;
    public float totalevents;
    public bool fx;
    public Vector3 object3Position;

    public EventChangeChannelStatus(float _content, float _publications, float _events, Vector3 _object3Position, float _totalcontent, float _totalpublications, float _totalevents, bool _fx)
    {
        content = _content;
        publications = _publications;
        events = _events;
        object3Position = _object3Position;
        totalcontent = _totalcontent;
        totalpublications = _totalpublications;
        totalevents = _totalevents;
        fx = _fx;
    }
}

public class EventOpenBox : EventMessagingManager.GameEvent
{
    public EventOpenBox() {}
}

public class EventMissionComplete : EventMessagingManager.GameEvent
{
    /// <summary>
    /// Each constructor fills only one of the two identifiers, and the other keeps its default (0
    /// or null), so a listener has to check which one is set.
    /// </summary>
    public long id_mission;
    public string lifeObjectiveId;

    public EventMissionComplete(long _id_mission)
    {
        id_mission = _id_mission;
    }

    public EventMissionComplete(string _life_obj_id)
    {
        lifeObjectiveId = _life_obj_id;
    }
}

public class EventMissionRefresh : EventMessagingManager.GameEvent
{
    public EventMissionRefresh() {}
}

public class EventStoryRefresh : EventMessagingManager.GameEvent
{
    public EventStoryRefresh() {}
}

public class EventNarrativaObjectivesRefresh : EventMessagingManager.GameEvent
{
    public bool assist;

    public EventNarrativaObjectivesRefresh(bool _assist)
    {
        assist = _assist;
    }
}

public class EventStoryEnded : EventMessagingManager.GameEvent
{
    public long storyID;

    public EventStoryEnded(long _storyID)
    {
        storyID = _storyID;
    }
}

public class EventVideoScoreUpdate : EventMessagingManager.GameEvent
{
    public long script;
    public long recording;
    public long acting;
    public long audio;
    public long edit;
    public long script_target;
    public long recording_target;
    public long acting_target;
    public long audio_target;
    public long edit_target;
    public float absolute_score;
    public float render_points;
    public float render_points_total;

    /// <summary>
    /// Has only a parameterless constructor, so senders assign the score fields afterwards; any
    /// field left unset reads as 0.
    /// </summary>
    public EventVideoScoreUpdate() {}
}

public class EventMessagingManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake and cleared in OnApplicationQuit.
    /// </summary>
    public static EventMessagingManager s_Instance = null;

    public abstract class GameEvent
    {
        protected GameEvent() {}
    }

    /// <summary>
    /// Untyped form of a handler, so handlers for different event types can share one dictionary.
    /// </summary>
    private delegate void EventDelegate(GameEvent e);

    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    /// <summary>
    /// One multicast chain per exact event type. A key is removed when its chain becomes empty, so
    /// a missing key means the type has no listeners.
    /// </summary>
    private readonly Dictionary<System.Type, EventDelegate> delegates = new Dictionary<System.Type, EventDelegate>();
    /// <summary>
    /// Caller delegate to wrapper. RemoveListener and HasListener find listeners through this map,
    /// and it rejects a second registration of an equal delegate.
    /// </summary>
    private readonly Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();
    /// <summary>
    /// Wrapper to caller delegate for one-shot listeners. It is keyed by the wrapper because
    /// TriggerEvent sees wrappers in the invocation list.
    /// </summary>
    private readonly Dictionary<Delegate, Delegate> onceLookups = new Dictionary<Delegate, Delegate>();
    static private bool isQuitting = false;


    private void Awake()
    {
        s_Instance = this;
        // The first poll runs one second after Awake. Because at most one timed event fires per
        // poll, three overdue events fire over three successive seconds.
        InvokeRepeating("UpdateTimeEvents", 1.0f, 1.0f);
    }

    /// <summary>
    /// Kept sorted by absolute due time, earliest first. RemoveAll and quitting do not clear it.
    /// </summary>
    private static List<TimedEvent> timedEvents = new List<TimedEvent>();

    private void UpdateTimeEvents()
    {
        if (timedEvents != null && timedEvents.Count > 0)
        {
            // The comparison is strict, so an event due exactly at current_day waits for a later
            // poll.
            if (timedEvents[0].time < Engine.Get().current_day)
            {
                // Removed before it is triggered, so a listener that schedules a new timed event
                // cannot change which entry is dropped.
                GameEvent ev = timedEvents[0].ev;
                timedEvents.RemoveAt(0);
                TriggerEvent(ev);
            }
        }
    }

    public class TimedEvent
    {
        public float time;
        public GameEvent ev;

        public TimedEvent(float time_from_now, GameEvent e)
        {
            // The delay is stored as an absolute time when TriggerTimedEvent is called:
            // current_day 3.5 with delay 0.25 gives 3.75.
            time = Engine.Get().current_day + time_from_now;
            ev = e;
        }
    }

    public static EventMessagingManager Instance
    {
        get
        {
            if (s_Instance == null && isQuitting == false)
            {
                Debug.LogError("Event manager not initialized yet");
            }
            return s_Instance;
        }
    }

    private EventDelegate AddDelegate<T>(EventDelegate<T> del) where T : GameEvent
    {
        // An equal delegate (same method and target) is not added twice; null tells
        // AddListenerOnce not to mark an existing permanent listener as one-shot.
        if (Instance.delegateLookup.ContainsKey(del))
            return null;

        EventDelegate internalDelegate = e => del((T) e);
        Instance.delegateLookup[del] = internalDelegate;

        EventDelegate tempDel;
        // Keyed by typeof(T) exactly, so a listener for a base event type does not receive events
        // of its subclasses.
        if (Instance.delegates.TryGetValue(typeof (T), out tempDel))
        {
            Instance.delegates[typeof (T)] = tempDel += internalDelegate;
        }
        else
        {
            Instance.delegates[typeof (T)] = internalDelegate;
        }

        return internalDelegate;
    }

    public static void AddListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        if (Instance != null)
        {
            Instance.AddDelegate(del);
        }
    }

    public static void AddListenerOnce<T>(EventDelegate<T> del) where T : GameEvent
    {
        if (Instance != null)
        {
            EventDelegate result = Instance.AddDelegate(del);
            if (result != null)
            {
                // remember this is only called once
                Instance.onceLookups[result] = del;
            }
        }
    }

    public static void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        EventDelegate internalDelegate;

        if (Instance != null && Instance.delegateLookup.TryGetValue(del, out internalDelegate))
        {
            EventDelegate tempDel;
            if (Instance.delegates.TryGetValue(typeof (T), out tempDel))
            {
                tempDel -= internalDelegate;
                // Subtracting the last wrapper yields null, and dropping the key keeps the
                // missing-key-means-no-listeners rule.
                if (tempDel == null)
                {
                    Instance.delegates.Remove(typeof (T));
                }
                else
                {
                    Instance.delegates[typeof (T)] = tempDel;
                }
            }

            Instance.delegateLookup.Remove(del);
        }
    }

    /// <summary>
    /// Clears listeners only; queued timed events remain.
    /// </summary>
    public static void RemoveAll()
    {
        if (Instance != null)
        {
            Instance.delegates.Clear();
            Instance.delegateLookup.Clear();
            Instance.onceLookups.Clear();
        }
    }

    public static bool HasListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        if (Instance != null)
        {
            return Instance.delegateLookup.ContainsKey(del);
        }

        return false;
    }

    public static void TriggerTimedEvent(float delay, GameEvent e)
    {
        // The list is static, so this works without an instance. Sorting after each add keeps the
        // earliest event at index 0; List.Sort is not stable, so events with equal times may fire
        // in either order.
        timedEvents.Add(new TimedEvent(delay, e));
        timedEvents.Sort((x, y) => x.time.CompareTo(y.time));
    }

    public static void TriggerEvent(GameEvent e)
    {
        if (Instance != null)
        {
            EventDelegate del;
            if (Instance.delegates.TryGetValue(e.GetType(), out del))
            {
                // Runs the chain as captured now, so listeners added or removed by a handler
                // during this call do not change who runs this time.
                del(e);
                // Read again because handlers may have removed listeners, or even the whole key.
                if (Instance.delegates.TryGetValue(e.GetType(), out del))
                {
                    // remove 'once' calls
                    foreach (EventDelegate obj in Instance.delegates[e.GetType()].GetInvocationList())
                    {
                        if (Instance.onceLookups.ContainsKey(obj))
                        {
                            Instance.delegates[e.GetType()] = del = (EventDelegate) Delegate.Remove(Instance.delegates[e.GetType()], obj);

                            if (del == null)
                            {
                                Instance.delegates.Remove(e.GetType());
                            }

                            // With both map entries gone, the same caller delegate can be
                            // registered again later.
                            Instance.delegateLookup.Remove(Instance.onceLookups[obj]);
                            Instance.onceLookups.Remove(obj);
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("Event Manager has not been instanciated");
        }
    }

    public void OnApplicationQuit()
    {
        // Set first, so Instance reads during shutdown return null without logging an error.
        isQuitting = true;
        RemoveAll();
        s_Instance = null;
    }
}
