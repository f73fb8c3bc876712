using UnityEngine;
using UnityEngine.UI;

// Missing project class: UIBreakSomething, the "break something" panel that
// UISpawner.CreateSmashMenu puts on the current popup for the object queEs.
public class UIBreakSomething : MonoBehaviour
{
    public Text objectName;
    public TObject queEs;

    public void Init()
    {
        objectName.text = queEs.name;
        gameObject.SetActive(true);
    }
}
