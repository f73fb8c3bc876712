using UnityEngine;


public class MakeRandomPlayer : MonoBehaviour
{
}
