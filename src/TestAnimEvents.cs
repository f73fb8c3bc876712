/*
 * Public FinishedJump method with an empty body; calling it does nothing.
 */
using UnityEngine;

public class TestAnimEvents : MonoBehaviour {

  public void FinishedJump()
  {

  }

}
