/*
 * Console display object whose Start and ReUpdateMuseum do nothing.
 */
using UnityEngine;

public class TMuseumConsoles : TObject
{
    public override void Start()
    {
    }

    public void ReUpdateMuseum()
    {
    }
}
