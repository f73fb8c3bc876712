/*
 * Declares a pause hook, OnPause, and a resume hook, OnResum, for implementers.
 */
using UnityEngine;

public interface IPausable
{
    void OnPause();
    void OnResum();
}
