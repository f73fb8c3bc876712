/*
 * Reports each enable and disable of its GameObject, with its name and instance ID, through the
 * error log.
 */
using UnityEngine;

public class testenable : MonoBehaviour
{

    private void OnEnable()
    {
      Debug.LogError( "ENABLE "+this.gameObject.name +" ID "+this.gameObject.GetInstanceID() );
    }
    private void OnDisable()
    {
      Debug.LogError( "DISABLE "+this.gameObject.name +" ID "+this.gameObject.GetInstanceID() );
    }
}
