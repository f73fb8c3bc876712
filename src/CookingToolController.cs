/*
 * Runs one cooking station as a timer-driven state machine. A main placed on an idle tool cooks
 * for CookingTime, then enters an overcooking window of OvercookTime, and burns if left past it.
 * Progress bars show the remaining fraction of each timer. CanCook is the check before placing a
 * main. RetrieveMain takes the main back and resets the tool to idle with fresh timers, while
 * RetrieveMainCooking returns the main's id only once cooking has finished.
 */
using System;
using UnityEngine;

public class CookingToolController : BaseController<CookingToolModel, CookingToolView>
{
    private enum CookingToolState
    {
        IDDLE, COOKING, OVERCOOKING, BURNED
    }

    private CookingToolState m_toolState;
    private MainDishController m_mainDishCooking;
    private float m_currentCookingTime;
    private float m_currentOverCookingTime;
    
    public CookingToolController(CookingToolModel model, CookingToolView view, Transform spawnPoint, Action<CookingToolController> toolClicked) : base(model, view, spawnPoint)
    {
        m_toolState = CookingToolState.IDDLE;
        m_mainDishCooking = null;
        m_currentOverCookingTime = m_model.OvercookTime;
        m_currentCookingTime = m_model.CookingTime;
        m_view.Init(model.Model3D, spawnPoint, () =>
        {
            toolClicked(this);
            
        }, OnOver);

    }

    public int GetId()
    {
        return m_model.Id;
    }

    /// <summary>
    /// Shows no outline while the pointer is over UI. Otherwise green means the currently selected
    /// main can go on this tool.
    /// </summary>
    private void OnOver()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        m_view.SetOutLine(true);

        if(CanCook(DesafioCocina.MainSelected))
            m_view.SetOutlineColor(Color.green);
        else
            m_view.SetOutlineColor(Color.red);
    }

    private void ResetMain()
    {
        m_view.NotCooking();
        m_mainDishCooking = null;
        m_toolState = CookingToolState.IDDLE;
        m_currentOverCookingTime = m_model.OvercookTime;
        m_currentCookingTime = m_model.CookingTime;
    }

    /// <summary>
    /// Expects a main to be on the tool; returns its id and clears the tool back to idle.
    /// </summary>
    public int RetrieveMain()
    {
        int retVal = m_mainDishCooking.GetId();
        ResetMain();
        return retVal;
    }

    public bool isOvercooked()
    {
        return m_toolState == CookingToolState.BURNED;
    }

    /// <summary>
    /// Returns -1 while idle or still cooking, so a main counts as ready only from the overcooking
    /// state on.
    /// </summary>
    public int RetrieveMainCooking()
    {
        if(m_toolState == CookingToolState.OVERCOOKING || m_toolState == CookingToolState.BURNED)
            return m_mainDishCooking.GetId();
        return -1;
    }
    public void PlaceMainForCooking(MainDishController mainDish)
    {
        m_toolState = CookingToolState.COOKING;
        m_mainDishCooking = mainDish;
        m_view.Cooking();
    }

    public override void Update(float dt)
    {
        switch (m_toolState)
        {
            case CookingToolState.COOKING:
                UpdateCooking(dt);
                break;
            case CookingToolState.IDDLE:
                UpdateIddle(dt);
                break;
            case CookingToolState.OVERCOOKING:
                UpdateOvercooking(dt);
                break;
            // The burned look is reapplied every frame until the main is retrieved.
            case CookingToolState.BURNED:
                m_view.Burned();
                UpdateBurned(dt);
                    break;
        }
    }

    /// <summary>
    /// The main must be listed as cookable here and the tool must be idle, so a busy tool always
    /// rejects.
    /// </summary>
    public bool CanCook(int main)
    {
        return m_model.MainCookables.FindIndex(x => x == main) >= 0 &&  m_toolState == CookingToolState.IDDLE;
    }

    private void UpdateIddle(float dt)
    {

    }

    private void UpdateOvercooking(float dt)
    {
        m_currentOverCookingTime -= dt;
        // Shows the fraction left of the overcook window: with OvercookTime 4 and 1 second left,
        // 0.25.
        m_view.SetProgress(m_currentOverCookingTime / m_model.OvercookTime, true);
        if (m_currentOverCookingTime <= 0)
        {
            m_view.Burned();
            m_toolState = CookingToolState.BURNED;
            // Timers are reset on burning as well as in ResetMain, so the next main starts from
            // full times.
            m_currentCookingTime = m_model.CookingTime;
            m_currentOverCookingTime = m_model.OvercookTime;
        }
    }
    private void UpdateCooking(float dt)
    {
        m_currentCookingTime -= dt;
        // Counts down from CookingTime: with CookingTime 8, the bar shows 6/8 = 0.75 after 2
        // seconds. Reaching zero or below switches to overcooking.
        m_view.SetProgress(m_currentCookingTime / m_model.CookingTime, false);
        if (m_currentCookingTime <= 0f)
        {
            m_toolState = CookingToolState.OVERCOOKING;
            m_view.OverCooking();
        }
    }

    private void UpdateBurned(float dt)
    {

    }

    public float GetCookingTime()
    {
        return m_model.CookingTime;
    }

}
