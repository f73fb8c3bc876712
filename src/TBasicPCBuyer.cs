/*
 * Pulsing marker for buying a basic PC in one zone. A click opens a one-entry menu priced at 500,
 * enabled only while the engine holds at least 500 money. Choosing it closes the menu and passes
 * the data from SetData to the callback from SetCallback. SetGroup sets both the name and the zone
 * that GetZone returns.
 */
using UnityEngine;

public class TBasicPCBuyer : TActionObject
{
    int group;

    Game.OnPositionChose callback;
    object data;

    float scale;

    public override void Awake()
    {
        base.Awake();
        // Turns on MyUpdate calls, which drive the pulse below.
        hasUpdate = true;
    }

    public void OnDestroy() { }

    public void SetCallback(Game.OnPositionChose _callback)
    {
        callback = _callback;
    }

    public void SetGroup(int value)
    {
        // The name is one-based, so group 0 becomes "PC 1".
        literalName = "PC " + (value + 1);
        group = value;
    }

    public int GetZone()
    {
        return group;
    }

    public void SetData(object _data)
    {
        data = _data;
    }
    public override void ClickedObject(Vector3 world)
    {
        base.ClickedObject(world);
        string[] names = new string[] { LocaleManager.getLiteral("basic_pc") +" ($500)"};
        bool[] enabled = new bool[1];
        enabled[0] = Game.instance.GetEngine().Money >= 500;
        UISpawner.CreateMenu(world, names, (int index) =>
        {
            if (index == 0)
            {
                NotClickedObject();

                if (callback != null)
                    callback(data);
            }

        }, this, enabled);

    }

    public override void MyUpdate()
    {
        base.MyUpdate();

        // Sine at 2 rad/s moves the scale between 0.95 and 1.05 with a period of about 3.14
        // seconds.
        scale = 0.05f * Mathf.Sin(Time.time * 2f) + 1f;
        transform.localScale = Vector3.one * scale;
    }
}
