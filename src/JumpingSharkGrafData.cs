/*
 * Models a rise-then-fall popularity curve on a 0–100 percent scale. Values grow at growing_ramp
 * per second until jumping_shark_time and then fall at decrease_ramp per second. Update steps the
 * curve over time and clamps it, while gotoDay jumps straight to a given time. Curves are copied
 * from a fixed preset list and are saved and restored as space-separated text.
 */
using UnityEngine;
using System;

[Serializable]
public class JumpingSharkGrafData
{
    //The plot has a growing part and a decreasing part. All speeds are measured in percent per second. The jumping shark time is in seconds.
    public float starting_value;
    public float growing_ramp;
    public float decrease_ramp;
    public float jumping_shark_time;
    public float current_value;

    /// <summary>
    /// Elapsed seconds since the start of the curve; it changes only through Update, gotoDay and
    /// Parse.
    /// </summary>
    private float lifetime;


    /// <summary>
    /// Shared presets with arguments (start, grow, decrease, shark time); the first one starts at
    /// 100 and only falls after 4 seconds.
    /// </summary>
    public static JumpingSharkGrafData[] PredefinedCurves =
    {
        new JumpingSharkGrafData(100, 0,15, 4),
        new JumpingSharkGrafData(5, 10, 4, 30),
        new JumpingSharkGrafData(25, 5, 3, 15),
        new JumpingSharkGrafData(45, 6, 3, 10),
        new JumpingSharkGrafData(65, 7, 2.5F, 20),
        new JumpingSharkGrafData(90, 8,  4, 10),
        new JumpingSharkGrafData(90, 9, 2, 30),
    };


    public JumpingSharkGrafData()
    {

    }
    public JumpingSharkGrafData(float sval, float grow, float decr, float shark)
    {
        starting_value = sval;
        growing_ramp = grow;
        decrease_ramp = decr;
        jumping_shark_time = shark;
        lifetime = 0;
        current_value = starting_value;
    }

    public float Update(float delta_time)
    {
        lifetime += delta_time;
        if (lifetime <= jumping_shark_time)
        {
            // Growth still applies on the step that reaches the shark time exactly. For example,
            // the (5, 10, 4, 30) preset reads 15 after one second.
            current_value += growing_ramp * delta_time;
        }
        else
        {
            current_value -= decrease_ramp * delta_time;
        }
        // Keeps the running value within 0–100; a preset starting at 90 and growing at 9 per
        // second reaches 100 in just over one second.
        current_value = Mathf.Clamp(current_value,0,100);
        return current_value;
    }

    public float gotoDay(float day)
    {
        lifetime = day;
        if (lifetime <= jumping_shark_time)
        {
            current_value = starting_value + growing_ramp * lifetime;
        }
        else
        {
            // The closed form is not clamped, unlike Update. For example, the (25, 5, 3, 15)
            // preset at day 20 gives 25 + 75 − 15 = 85, and at day 5 gives 50.
            current_value = starting_value + growing_ramp * jumping_shark_time - decrease_ramp * (lifetime - jumping_shark_time);
        }

        return current_value;
    }
    public JumpingSharkGrafData clone()
    {
        // Copies only the four curve parameters, so the copy starts again at starting_value with
        // lifetime 0.
        JumpingSharkGrafData clon = new JumpingSharkGrafData(starting_value, growing_ramp, decrease_ramp, jumping_shark_time);
       
        return clon;
    }

    public static JumpingSharkGrafData getRandomShark()
    {
        // Returns a clone so callers can advance their curve without changing the shared preset.
        return PredefinedCurves[UnityEngine.Random.Range(0, PredefinedCurves.Length)].clone();
    }

    public override string ToString()
    {
        // The six fields are written in the order that Parse reads them, including the private
        // lifetime, so a curve resumes where it stopped.
        return starting_value + " " + growing_ramp + " " + decrease_ramp + " " + jumping_shark_time + " " + current_value + " " + lifetime;
    }
    public static JumpingSharkGrafData Parse(string data)
    {
        // Expects exactly six space-separated numbers; fewer make the array indexing below throw.
        string[] d = data.Split(" ".ToCharArray());
        JumpingSharkGrafData sharks=new JumpingSharkGrafData();
        sharks.starting_value = float.Parse(d[0]);
        sharks.growing_ramp = float.Parse(d[1]);
        sharks.decrease_ramp = float.Parse(d[2]);
        sharks.jumping_shark_time = float.Parse(d[3]);
        sharks.current_value = float.Parse(d[4]);
        sharks.lifetime = float.Parse(d[5]);
        return sharks;
    }

}
