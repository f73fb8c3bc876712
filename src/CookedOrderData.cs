/*
 * Tracks what the player carries: a main dish id, where -1 means none, a copied topping list, a
 * drink flag and an overcooked flag.
 */
using System.Collections.Generic;

public class CookedOrderData
{
	private bool m_overCooked;
	private int m_main;
	private List<int> m_toppings;
	private bool m_drink;

	public CookedOrderData(int main, List<int> toppings, bool drink, bool overCooked = false)
	{
		Main = main;
		Toppings = (toppings != null) ? new List<int>(toppings) : null;
		Drink = drink;
		Overcooked = overCooked;
	}

	public bool Overcooked { get => m_overCooked; set => m_overCooked = value; }
	public int Main { get => m_main; set => m_main = value; }
	public List<int> Toppings { get => m_toppings; set => m_toppings = value; }
	public bool Drink { get => m_drink; set => m_drink = value; }

	public bool areHandsFree()
	{
		// Hands count as free only when Main is below 0 and no drink is held. coockedOrderInHands
		// returns the exact opposite.
		if (Main > -1 || Drink == true) return false;
		return true;
	}

	public bool coockedOrderInHands()
	{
		if (Main > -1 || Drink == true) return true;
		return false;
	}

	public void Reset()
	{
		Main = -1;
		// Clears Toppings in place, so a null list from the constructor would throw here.
		Toppings.Clear();
		Drink = false;
		Overcooked = false;
	}
}
