using System;
using System.Collections.Generic;

/// <summary>
/// A customer mood: Matcher decides whether a cooked order falls in this mood's category, with a
/// score modifier and combo flag.
/// </summary>
public class ClientMood
{
    public string Name
    {
        get { return m_name; }
        set { m_name = value; }
    }

    public float PatienceMin
    {
        get { return m_patienceMin; }
        set { m_patienceMin = value; }
    }

    public float PointsModifier
    {
        get { return m_pointsModifier; }
        set { m_pointsModifier = value; }
    }

    public bool ComboChain
    {
        get { return m_comboChain; }
        set { m_comboChain = value; }
    }

    public float RestScoreMulti
    {
        get { return m_restScoreMulti; }
        set { m_restScoreMulti = value; }
    }

    public ClientMood(string name, float patienceMin, float pointsModifier, bool comboChain,Maching matchingPredicate, int id, int reaction = 0, float restScoreMulti = 0)
    {
        m_name = name;
        m_patienceMin = patienceMin;
        m_pointsModifier = pointsModifier;
        m_comboChain = comboChain;
        Matcher = matchingPredicate;
        Reaction = reaction;
        Id = id;
        RestScoreMulti = restScoreMulti;
    }

    //Member variables.

    String m_name;
    float m_patienceMin;
    float m_pointsModifier;
    bool m_comboChain;
    public Maching Matcher;
    public int Id;
    public int Reaction;
    float m_restScoreMulti;

    /// <summary>
    /// Static tables shared by every mood; they are presumably indexed by a tier, so their lengths
    /// (4) must stay equal.
    /// </summary>
    public static float[] RestoPointsModifiers = new float[] { 15, 6, 3, 0 };
    public static float[] BaseScoreMulti = new float[] { 1.5f, 1, 0.8f, 0.7f };
    // Badge won by a dish: the index of the first BaseScoreMulti threshold its modifier reaches.
    public enum RecipeResult { PERFECT, WELL, REGULAR, ALMOST }
    public static List<KeyValuePair<float, int>> ReactionValues = new List<KeyValuePair<float, int>>();
}

/// <summary>
/// Each subclass classifies one kind of mismatch between a cooked order and what was ordered.
/// </summary>
public abstract class Maching
{
    public abstract bool Matches(CookedOrderData cooked, OrderData ordered);
}

public class Perfect : Maching
{
    public override bool Matches(CookedOrderData cooked, OrderData ordered)
    {
        if (cooked.Overcooked)
            return false;

        // Any drink served for a drink order is perfect; main and toppings are not checked.
        if (ordered.Drink && cooked.Drink)
            return true;

        if (cooked.Main != ordered.Main || cooked.Overcooked)
            return false;


        // Toppings[0] == -1 marks an order without toppings; an empty ordered list would throw
        // here.
        if (ordered.Toppings[0] == -1 && cooked.Toppings.Count == 0)
            return true;


        // Compares as sets: order and duplicates are ignored, so [1,1,2] matches [2,1].
        return (cooked.Toppings.TrueForAll(ordered.Toppings.Contains) && ordered.Toppings.TrueForAll(cooked.Toppings.Contains));
    }
}

public class WrongMain : Maching
{
    public override bool Matches(CookedOrderData cooked, OrderData ordered)
    {
        // Overcooked, wrong drink state or wrong main all count; toppings are never looked at.
        if (cooked.Overcooked)
            return true;

        if (ordered.Drink != cooked.Drink)
            return true;

        if (cooked.Main != ordered.Main)
            return true;

        return false;
    }
}

public class WrongToppings : Maching
{
    public override bool Matches(CookedOrderData cooked, OrderData ordered)
    {
        if (cooked.Overcooked)
            return false;

        if (cooked.Main != ordered.Main)
            return false;

        if (ordered.Drink != cooked.Drink)
            return false;

        if (ordered.Toppings.Count > 0 && ordered.Toppings[0] == -1 && cooked.Toppings.Count == 0)
            return false;

        return !(cooked.Toppings.TrueForAll(ordered.Toppings.Contains) && ordered.Toppings.TrueForAll(cooked.Toppings.Contains));
    }
}

public class WrongMainAndToppings : Maching
{
    public override bool Matches(CookedOrderData cooked, OrderData ordered)
    {
        // Applies when the main is wrong or overcooked and the toppings also differ as sets;
        // drinks are not considered.
        if (cooked.Main == ordered.Main && !cooked.Overcooked)
            return false;

        if (ordered.Toppings.Count > 0 && ordered.Toppings[0] == -1 && cooked.Toppings.Count == 0)
            return false;

        return !(cooked.Toppings.TrueForAll(ordered.Toppings.Contains) && ordered.Toppings.TrueForAll(cooked.Toppings.Contains));
    }
}

public class WrongMainXOrToppings : Maching
{
    public override bool Matches(CookedOrderData cooked, OrderData ordered)
    {
        if (cooked.Main != ordered.Main)
            return false;

        // Exactly one fault with the right main: either overcooked with correct toppings, or not
        // overcooked with wrong toppings.
        bool noToppingsServed = ordered.Toppings.Count > 0 && ordered.Toppings[0] == -1 && cooked.Toppings.Count == 0;

        if (cooked.Overcooked && (noToppingsServed || (cooked.Toppings.TrueForAll(ordered.Toppings.Contains) && ordered.Toppings.TrueForAll(cooked.Toppings.Contains))))
            return true;

        if (!cooked.Overcooked && !noToppingsServed &&
            (!cooked.Toppings.TrueForAll(ordered.Toppings.Contains) || !ordered.Toppings.TrueForAll(cooked.Toppings.Contains)))
            return true;

        return false;
    }
}
