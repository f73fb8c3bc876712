using UnityEngine;

// Missing project class: UIPlaceInfoMenu, the place info panel that UISpawner fetches from its
// placeInfo object.
public class UIPlaceInfoMenu : MonoBehaviour
{
}
