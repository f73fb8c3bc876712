/*
 * Client order bubble. SetRoderData shows either a drink or a food order, choosing tool, topping,
 * raw and cooked dish icons by building sprite names from the order's ids. SetBackGround picks a
 * background for each client slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIClientView : BaseUIView, IUIView
{
	[SerializeField] Sprite[] m_backgrounds;

	[SerializeField] Sprite m_drink;

	[SerializeField] Image m_patience;
	[SerializeField] Image m_toppings;
	[SerializeField] Image m_main;
	[SerializeField] Image m_cooked;
	[SerializeField] Image m_tool;
	[SerializeField] Image m_backGround;

	[SerializeField]
	public List<Sprite> m_toopingIcons;
	[SerializeField]
	public List<Sprite> m_dishIcons;

	public Image Patience { get => m_patience; private set { } }
	public Image Toppings { get => m_toppings; set => m_toppings = value; }
	public Image Tool { get => m_tool; set => m_tool = value; }
	public Image Cooked { get => m_cooked; set => m_cooked = value; }
	public Image Main { get => m_main; set => m_main = value; }

	public void CustomUpdate(float dt) { }

	public void SetRoderData(OrderData order)
	{
		if (order.Drink == true) SetDrinkData(); else SetFoodOrderData(order);
	}

	void SetFoodOrderData(OrderData order)
	{
		Tool.sprite = Resources.Load<Sprite>("GUI2.0/Cocina/Utensilios/" + order.ToolIcon);

		// Only the first topping is shown. A negative first topping hides the topping element's
		// parent.
		if (order.Toppings[0] < 0)
		{
			Toppings.transform.parent.gameObject.SetActive(false);  //and hide the element if it is not used by the order
		}
		else
		{
			Toppings.sprite = (m_toopingIcons.Find(x => x.name == "food_side_" + order.Toppings[0]));
		}
		// Sprites are matched by name, so main 3 with topping 2 looks for food_iconos_3_raw and
		// food_iconos_3_2. An unmatched name leaves the sprite null.
		Main.sprite = m_dishIcons.Find(x => x.name == "food_iconos_" + order.Main + "_raw");
		if (order.Toppings[0] > -1)
			Cooked.sprite = m_dishIcons.Find(x => x.name == "food_iconos_" + order.Main + "_" + order.Toppings[0]);
		else
			Cooked.sprite = m_dishIcons.Find(x => x.name == "food_iconos_" + order.Main);
	}

	void SetDrinkData()
	{
		Tool.sprite = m_drink;
		// Drinks hide the topping and main elements and show only the glass icon.
		Toppings.transform.parent.gameObject.SetActive(false);
		Main.transform.parent.gameObject.SetActive(false);
		Cooked.sprite = m_dishIcons.Find(x => x.name == "food_iconos_" + "glass");
	}

	public void SetBackGround(int indexForUi)
	{
		m_backGround.sprite = m_backgrounds[indexForUi];
		// Slots above 1 are mirrored by turning the background 180 degrees about its vertical
		// axis. Calling this again on the same panel adds another turn.
		if (indexForUi > 1)
		{
			m_backGround.rectTransform.Rotate(Vector3.up, 180);
		}
	}
}
