/*
 * Records the horizontal local positions of a container's leading children as snap points. While a
 * flag is set, it also eases the container's x position toward zero every frame. Init rebuilds the
 * snap list from the children present at call time, and the nearest-point search reads that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollRectSnapGeneric : MonoBehaviour
{
    public RectTransform ScreensContainer;


    public int visibleElements;
    bool _lerp;

    List<float> _positions = new List<float>();

    private Vector3 vAux = Vector3.zero;

    void Start()
    {
    }

    public void Init()
    {
        _lerp = false;
        

        _positions = new List<float>();
        int count = 0;
        foreach (Transform child in ScreensContainer.transform)
        {
            // Only the first childCount - visibleElements children become snap points. With 5
            // children and 3 visible, the first 2 are recorded; with 3 or fewer children the list
            // stays empty.
            if (ScreensContainer.childCount > visibleElements && 
                count < ScreensContainer.childCount - visibleElements)
            {
                _positions.Add(child.localPosition.x); 
            }
            count++;
        }
    }

    public void DragEnd(UnityEngine.EventSystems.BaseEventData basedata)
    {
    }

    void Update()
    {
        if (_lerp)
        {
            vAux = ScreensContainer.localPosition;
            // Each frame moves a fraction 10 * deltaTime of the remaining distance, about one
            // sixth at 60 fps, so the motion slows as it nears zero.
            vAux.x = Mathf.Lerp(ScreensContainer.localPosition.x, 0, 10 * Time.deltaTime);
            ScreensContainer.localPosition = vAux;
            if (Mathf.Abs(ScreensContainer.localPosition.x) < 0.001f)
            {
                _lerp = false;
            }
        }
    }

    /// <summary>
    /// Returns the recorded position nearest to start, keeping the first one on ties. With an empty
    /// list it returns 0.
    /// </summary>
    float FindClosestFrom(float start)
    {
        float result = 0;
        float distance = Mathf.Infinity;
        int count = 0;
        foreach (float position in _positions)
        {
            if (Mathf.Abs(start - position) < distance && count < ScreensContainer.childCount - visibleElements)
            {
                distance = Mathf.Abs(start - position);
                result = position;
            }
            count++;
        }
        return result;
    }
}
