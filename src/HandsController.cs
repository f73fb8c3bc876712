/*
 * Shows what the player carries as a sprite that follows the cursor pad. Refresh picks the sprite
 * by building a name from the prefix and the ids in the cooked order, then searching foodSprites.
 * With empty hands it restores the system cursor; otherwise it hides the system cursor so the
 * sprite stands in for it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HandsController : MonoBehaviour
{
    private CookedOrderData m_cookedOrderData;

    [SerializeField]
    private List<Sprite> foodSprites;
    [SerializeField]
    [Header("Sprite naming convention for sprite sheet")]
    public string m_prefix;

    [SerializeField]
    MainSpriteNames m_mains;
    [SerializeField]
    string m_toopings, m_tools, m_drinks;

    [Header("Unity Sprites for the UI")]
    [SerializeField]
    SpriteRenderer m_mainSprite;

    [Serializable]
    public class MainSpriteNames
    {
        [SerializeField]
        public string m_rawMains;
        [SerializeField]
        public string m_overCookedMains;
    }

    [SerializeField]
    Camera m_cam;

    private UIBoxCursorPad cursorPad;

    void Awake()
    {
        Reset();
        m_mainSprite.transform.localScale = new Vector3(1, 1, 1);
        cursorPad = UIBoxCursorPad.instance;
    }

    public void Reset()
    {
        Cursor.visible = true;
        m_mainSprite.sprite = null;
    }

    void Update()
    {      
        // A Lerp factor of 1 places the sprite exactly at the cursor, and z is flattened to 0.
        Vector3 worldPos = m_cam.ScreenToWorldPoint(cursorPad.ScreenPosition());
        worldPos.z = 0f;
        transform.position = Vector3.Lerp(transform.position, worldPos, 1f);
    }

    public void SetOrderRef(CookedOrderData cookedOrder)
    {
        m_cookedOrderData = cookedOrder;
    }

    /// <summary>
    /// Checks in order for a selected raw main, a drink, a burned main, then a cooked main. With
    /// prefix "food_", main 3 and raw suffix "raw", the name is "food_3_raw", and a cooked main
    /// with toppings uses only its first topping. An unmatched name clears the sprite, and if no
    /// branch applies the previous sprite stays. SetOrderRef must be called first, since the cooked
    /// branch reads the stored order.
    /// </summary>
    public void Refresh(CookedOrderData cookedOrder, int mainSelected)
    {
        if(mainSelected > -1)
            m_mainSprite.sprite = foodSprites.Find(x => x.name == m_prefix + mainSelected.ToString() + "_"+ m_mains.m_rawMains);
        else if (cookedOrder.Drink)
            m_mainSprite.sprite = foodSprites.Find(x => x.name == "food_iconos_glass");

        else if(cookedOrder.Overcooked)
        {

            m_mainSprite.sprite = foodSprites.Find(x => x.name == m_prefix + m_mains.m_overCookedMains);
        }
        else if (m_cookedOrderData.Main > -1)
        {
            if (cookedOrder.Toppings.Count == 0)
            {
                m_mainSprite.sprite = foodSprites.Find(x => x.name == m_prefix + cookedOrder.Main.ToString());

            }
            else
            {
                m_mainSprite.sprite = foodSprites.Find(x => x.name == m_prefix + cookedOrder.Main.ToString() + "_" + cookedOrder.Toppings[0].ToString());
            }

        }
        if (cookedOrder.areHandsFree() && mainSelected == -1)
        {
            Reset();
        }
        else
        {
            Cursor.visible = false;
        }
    }
}
