/*
 * Start runs cLoad, which creates a new AvatarData and waits for customizer.cCustomize to finish
 * with it. It steps the loading bar through 0.55, 0.7, 0.8 and 1 with frame waits between, then
 * hides the loading screen and sets loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestFaceAnim : MonoBehaviour {

  public bool loaded;
  public AvatarData avatar;
  public PlayerCustomizer customizer;

  IEnumerator cLoad ()
  {    
    UILoading.instance.SetPercent (0.55f);
    avatar = new AvatarData ();

    UILoading.instance.SetPercent (0.7f);
    yield return StartCoroutine (customizer.cCustomize (avatar));

    yield return null;

    UILoading.instance.SetPercent (0.8f);
    yield return null;

    UILoading.instance.SetPercent (1f);
    UILoading.instance.HideLoading ();
    loaded = true;
  }

  // Use this for initialization
  void Start ()
  {
    StartCoroutine (cLoad () );
  }
  
}
