/*
 * Exposes a RectTransform field for the Inspector and has no behaviour of its own.
 */
using UnityEngine;

public class MenuFletxaFollowCursor : MonoBehaviour
{
    public RectTransform rectTransform;
}
