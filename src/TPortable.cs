using UnityEngine;

/// <summary>
/// Adds nothing of its own; all behaviour comes from TGenericConsole.
/// </summary>
public class TPortable : TGenericConsole
{
}
