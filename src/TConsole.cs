/*
 * Generic console that keeps a link to the television it is paired with.
 */
using UnityEngine;

public class TConsole : TGenericConsole
{
    public TTelevision associatedTelevision;
}
