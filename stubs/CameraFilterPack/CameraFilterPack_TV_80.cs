// Stand-in for CameraFilterPack_TV_80 (Camera Filter Pack asset): an old-TV camera filter. Nothing is
// rendered; it keeps its fade amount.
using UnityEngine;

public class CameraFilterPack_TV_80 : MonoBehaviour
{
    public float Fade = 1f;
}
