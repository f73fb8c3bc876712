/*
 * Plain data holder that pairs a slot object with three line objects and two adjacent objects, all
 * set once by the constructor.
 */
using UnityEngine;

public class SlotSiguiente
{
	public GameObject miSlot;

	public GameObject linea_1;

	public GameObject linea_2;

	public GameObject linea_3;

	public GameObject adyacente1;

	public GameObject adyacente2;

	public SlotSiguiente(GameObject sl, GameObject l1, GameObject l2, GameObject l3, GameObject ad1, GameObject ad2)
	{
		miSlot = sl;
		linea_1 = l1;
		linea_2 = l2;
		linea_3 = l3;
		adyacente1 = ad1;
		adyacente2 = ad2;
	}
}
