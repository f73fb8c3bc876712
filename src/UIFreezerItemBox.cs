/*
 * Holds the references for one food entry that UIFoodScreen fills; pressing it eats the assigned
 * food, hides every screen, completes the tutorial objective and counts a stat when the food id is
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIFreezerItemBox : MonoBehaviour
{
    public Image itemImg;
    public Text title;
    public Text num;
    public Button btn;


    /// <summary>
    /// Set by UIFoodScreen.FillBox and read by OnEatButton, so it must be assigned before the
    /// button is pressed.
    /// </summary>
    public Food_data food;

    public GameObject hungryGo;
    public Slider currentHungrySlider;
    public Slider addHungrySlider;

    public GameObject energyGo;
    public Slider currentEnergySlider;
    public Slider addEnergySlider;

    public Text hungryValue;

    public Text energyValue;

    public void OnEnable()
    {

    }

    public void OnEatButton()
    {
        Game.instance.GetEngine().EatFood(food);
        UIController.instance.HideAllScreens();

        //tutorial event
        Game.instance.GetEngine().tutorial.CompleteObjective(TutorialState.EObjective.ComeSandwich);

        // Stats
        if (food.Id == 1)
        {
            Statistics.UpdateStats("NumBreads", 1);
        }
    }
}
