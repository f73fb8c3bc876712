using UnityEngine;

// Missing project class: ObjectSpawner, scene singleton; activeTyCircular is the object whose
// circular menu is open (the queEs of UISpawner's active menu), or null.
public class ObjectSpawner : MonoBehaviour
{
    public static ObjectSpawner instance;

    public TObject activeTyCircular
    {
        get
        {
            UICircularMenu menu = UISpawner.GetActiveMenu();
            return menu == null ? null : menu.queEs;
        }
    }

    void Awake()
    {
        instance = this;
    }
}
