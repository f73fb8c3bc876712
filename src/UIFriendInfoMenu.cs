using UnityEngine;

// Missing project class: UIFriendInfoMenu, the friend info panel that UISpawner fetches from its
// friendInfo object.
public class UIFriendInfoMenu : MonoBehaviour
{
}
