/*
 * Computer part with no members of its own beyond those of TComputerPart.
 */
using UnityEngine;

public class TWebcam : TComputerPart
{

}
