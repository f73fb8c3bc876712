/*
 * Component with empty Start and Update, adding no behaviour.
 */
using UnityEngine;

public class ObjectsLoaderContainer : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
		
	}
}
