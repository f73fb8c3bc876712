/*
 * Waits four seconds after Start, then loads the scene named "splashscreen", replacing the current
 * scene.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

public class SceneQualtyChanger : MonoBehaviour 
{
    public AudioSource audioSource = null;
    public float clipVolume = 0.6f;

    private bool soundEnabled = true;
    private float soundVolume = 0.5f;
    private float generalVolume = 0.3f;


    // Use this for initialization
    void Start () 
    {
        StartCoroutine (cApplyAndChange ());

    }

    IEnumerator cApplyAndChange() 
    {
        // WaitForSeconds counts scaled time, so a time scale of 0 holds the load back.
        yield return new WaitForSeconds(4f);
        SceneManager.LoadScene("splashscreen");
    }
}
