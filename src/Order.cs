/*
 * Holds one order: a main, its toppings, points, a drink flag, and a tool id with its icon.
 * DrinkOrder fixes the drink case as main -1, no toppings, tool 6 and an empty icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrinkOrder:OrderData
{
    public DrinkOrder(float points):base(-1, null, points, true, 6, string.Empty){}
}

public class OrderData
{
    public OrderData(int main, List<int> toppings, float points, bool drink, int tool, string toolIcon)
    {
        Main = main;
        Points = points;
        // The toppings list is copied, so later changes to the caller's list do not reach the
        // order, and null becomes an empty list. The Toppings setter, by contrast, stores the
        // given list without copying.
        Toppings = toppings == null ? new List<int>() : new List<int>(toppings);
        Drink = drink;
        Tool = tool;
        ToolIcon = toolIcon;
    }

    private int m_main;
    private List<int> m_toppings;
    private float m_points;
    private bool m_drink;
    public int Tool;
    public string ToolIcon;
    public int Main
    {
        get
        {
            return m_main;
        }

        set
        {
            m_main = value;
        }
    }

    public List<int> Toppings
    {
        get
        {
            return m_toppings;
        }

        set
        {
            m_toppings = value;
        }
    }

    public float Points
    {
        get
        {
            return m_points;
        }

        set
        {
            m_points = value;
        }
    }

    public bool Drink
    {
        get
        {
            return m_drink;
        }

        set
        {
            m_drink = value;
        }
    }
}
