/*
 * Spawns the main dish model and its cooked and burned variants from Resources under this view. It
 * raises ClickedCallback when the cursor ray hits the view during play.
 */
using UnityEngine;

public class MainDishView : InteractableView
{
    /// <summary>
    /// Loads "3DModels/" plus the name, instantiates it and places it at this transform's local
    /// origin. The caller receives the instance and decides what to do with it.
    /// </summary>
    public GameObject SpawnByName(string name)
    {
        GameObject prefab = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("3DModels/" + name));
        if (prefab != null)
        {
            prefab.transform.SetParent(this.transform);
            prefab.transform.localPosition = Vector3.zero;
        }
        return prefab;
    }

    public GameObject SpawnMain()
    {
        return SpawnByName(m_model3D);
    }

    public GameObject SpawnMainCooked()
    {
        // Variants are found by suffixing the base model name, so a model "Fish" would use
        // "FishCooked" and "FishBurned".
        return SpawnByName(m_model3D + "Cooked");
    }

    public GameObject SpawnMainBurned()
    {
        return SpawnByName(m_model3D + "Burned");
    }

    public override void ClickedAction()
    {
    }

    public void Update()
    {
        // Fires on every frame the ray test succeeds while PLAYING; ClickedAction itself does
        // nothing here.
        if (ClickedOnMe() && DesafioCocina.Instance.m_gameState == DesafioCocina.GameState.PLAYING)
        {
            ClickedAction();
            if (ClickedCallback != null)
                ClickedCallback();
        }
    }

    public bool ClickedOnMe()
    {
        if (action && cursorPad != null)
        {
            RaycastHit hit;
            Ray ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());
            if (Physics.Raycast(ray, out hit, 1000) && hit.transform == this.transform)
            {
                Debug.Log("CLICKED ON Main Dish");
                return true;
            }
        }
        return false;
    }
}
