/*
 * Wraps a main-ingredient station: clicks go to the game's handler and hovering outlines the
 * station. The Spawn methods create raw, burned or cooked models from the view and attach them to
 * a given transform.
 */
using UnityEngine;
using System;

public class MainDishController : BaseController<MainDishModel, MainDishView>
{
    public MainDishController(MainDishModel model, MainDishView view, Transform spawnPoint,  Action<MainDishController> mainClicked) : base(model, view, spawnPoint)
    {
        m_view.Init(model.Model3D, spawnPoint, ()=>
        {
            mainClicked(this);
        }, OnOver);
    }

    private void OnOver()
    {
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) return;
        // Green while no cooked order is in hand. The outline shows either way unless the pointer
        // is over UI.
        if (!DesafioCocina.CookedOrderData.coockedOrderInHands())
        {
            m_view.SetOutlineColor(Color.green);
        }
        else
        {
            m_view.SetOutlineColor(Color.red);
        }

        
        m_view.SetOutLine(true);
    }

    public int GetId()
    {
        return m_model.Id;
    }

    /// <summary>
    /// SetParent keeps the world position, so the local position is zeroed afterwards to snap the
    /// model onto the target.
    /// </summary>
    private void Reparent(GameObject go, Transform transform)
    {
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
    }
    public GameObject SpawnMain(Transform position)
    {
        GameObject go = m_view.SpawnMain();
        Reparent(go, position);
        return go;
    }

    public GameObject SpawnMainBurned(Transform position)
    {
        GameObject go = m_view.SpawnMainBurned();
        Reparent(go, position);
        return go;
    }

    public GameObject SpawnMainCooked(Transform position)
    {
        GameObject go = m_view.SpawnMainCooked();
        Reparent(go, position);
        return go;
    }

    public override void Update(float dt)
    {

    }
}
