/*
 * Button handler that loads a fixed room scene through Loader.
 */
using UnityEngine;

public class TestSelrelia : MonoBehaviour
{



	public void ButtonReturnToRoom0()
	{		
		Loader.LoadScene("habitacio_marc_house0");
	}
}
