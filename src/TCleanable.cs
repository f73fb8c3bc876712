/*
 * Action object with no behaviour of its own, using only the base click, outline and Start
 * handling.
 */
using UnityEngine;

public class TCleanable : TActionObject
{

}
