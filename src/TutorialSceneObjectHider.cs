/*
 * Empty marker whose GameObject TutorialButton shows or hides.
 */
using UnityEngine;

[RequireComponent(typeof(TutorialButton))]
public class TutorialSceneObjectHider : MonoBehaviour 
{}
