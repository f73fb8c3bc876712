/*
 * Asks the engine's narrative whether a given visual objective is active.
 */
using UnityEngine;

public class ObjetivosNarrativa  {
    public bool IsActive(Narrativa.EObjetivo o) {
        return Engine.Get().narrativa.IsVisualObjectiveActive((int)o);
    }
}
