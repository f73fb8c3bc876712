using UnityEngine;

public class TestSaveGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Only logs two fixed markers once at start.
        Debug.Log("Test Save");

        Debug.Log("Test Save2");

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
