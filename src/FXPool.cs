/*
 * Reuses scene effect objects instead of creating new ones each time. Smoke effects come from
 * inspector arrays: the first inactive system is moved, cleared and played, and otherwise a clone
 * of the first entry is made. Mouse-click effects are taken from mouseClicksPool or instantiated
 * from a prefab loaded when first needed, and a coroutine puts each one back, hidden, after three
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXPool : MonoBehaviour
{
    private static FXPool _instance;

    public List<GameObject> mouseClicksPool;
    public Transform        mouseClicksParent;

    public enum EEffect { SMOKE1, SMOKE2, SMOKE3 };

    private GameObject WalkClickVFX_prefab;

    [Space(5.0f)] public ParticleSystem[] fx_smoke1;
    public ParticleSystem[] fx_smoke2;
    public ParticleSystem[] fx_smoke3;

    /// <summary>
    /// Found in the scene on first access and cached; null when no FXPool exists.
    /// </summary>
    public static FXPool instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(FXPool)) as FXPool;
            return _instance;
        }
    }

    void Awake ()
    {
        // Replaces any inspector-set list with an empty one, so the first clicks always
        // instantiate and the pool grows to the most clicks alive within three seconds.
        mouseClicksPool = new List<GameObject>(10);
    }

    private void Destroy()
    {
        StopAllCoroutines();
    }


    public GameObject ShowEffect(EEffect effect, Vector3 pos)
    {
        ParticleSystem part = null;
        GameObject go = null;
        // The effect value selects the array; when that array has no inactive entry, a fresh clone
        // is still returned.
        if (effect == EEffect.SMOKE1)
        {
            part = GetFX(fx_smoke1);
        }

        if (effect == EEffect.SMOKE2)
        {
            part = GetFX(fx_smoke2);
        }

        if (effect == EEffect.SMOKE3)
        {
            part = GetFX(fx_smoke3);
        }

		if (part != null)
        {
            // Clear before Play restarts the system with no particles. Nothing in this class
            // deactivates a smoke object again, so it is reused only after something else hides
            // it.
            part.gameObject.SetActive(true);
           part.transform.position = pos;
           part.Clear();
           part.Play();

            return part.gameObject;
        }
        else
        if ( go )
        {
            go.SetActive( true );
            go.transform.position = pos;

            return go;
        }

        return null;
    }

    private GameObject GetFX(GameObject[] pool)
    {
        for ( int i = 0; i < pool.Length; i++ )
        {
            if ( pool[i].activeSelf ) continue;

            return pool[i];
        }

        return GameObject.Instantiate( pool[0], Vector3.zero, Quaternion.identity );
    }

    /// <summary>
    /// Returns the first inactive entry. When all entries are active, it clones entry 0 at the
    /// origin and does not add the clone to the array; an empty array throws on pool[0].
    /// </summary>
    private ParticleSystem GetFX(ParticleSystem[] pool)
    {
        for ( int i = 0; i < pool.Length; i++ )
        {
            if ( pool[i].gameObject.activeSelf ) continue;

            return pool[i];
        }

        return GameObject.Instantiate( pool[0].gameObject, Vector3.zero, Quaternion.identity ).GetComponent<ParticleSystem>();
    }



    public GameObject SpawnMouseClickEffect( Vector3 position )
    {
        if ( mouseClicksPool == null ) return null;

        GameObject clickEffectGO = null;

        if ( mouseClicksPool.Count > 0 )
        {
            clickEffectGO = mouseClicksPool[0];
            mouseClicksPool.RemoveAt( 0 );

            clickEffectGO.transform.position = position;
            clickEffectGO.SetActive(true);
            // The effect is detached from mouseClicksParent while shown and reattached when
            // returned.
            clickEffectGO.transform.SetParent( null );
        }
        else
        {
            if(WalkClickVFX_prefab == null)
            {
                // Loaded from Resources once and cached in the field.
                WalkClickVFX_prefab = Resources.Load<GameObject>("Prefabs/VFX/FX_WalkClickEffect");
            }
            clickEffectGO = GameObject.Instantiate( WalkClickVFX_prefab, position, Quaternion.identity );
        }

        StartCoroutine( MouseClickReturnRoutine( clickEffectGO ) );

        return clickEffectGO;
    }

    IEnumerator MouseClickReturnRoutine( GameObject clickGO )
    {
        if ( clickGO == null ) yield break;

        yield return new WaitForSeconds( 3f );

        // Checked again after the wait because the object may have been destroyed during those
        // three seconds.
        if ( clickGO != null )
        {
            mouseClicksPool.Add( clickGO );
            clickGO.SetActive(false);
            clickGO.transform.SetParent( mouseClicksParent );
        }
    }
}
