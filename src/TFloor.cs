using UnityEngine;

/// <summary>
/// Walkable floor action object.
/// </summary>
public class TFloor : TActionObject
{
    Collider myCollider;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("action");

        myCollider = this.gameObject.GetComponent<Collider>();

        if (myCollider != null)
        {
            // The collider must be solid, not a trigger, so the floor can receive click raycasts.
            myCollider.isTrigger = false;
        }
    }
}
