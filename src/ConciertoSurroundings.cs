/*
 * Switches concert scenery to the current location. An entry that matches both the loaded scene
 * and the player's current house shows its surroundings and applies its skybox; every other
 * entry's surroundings are hidden. Concierto calls InitChanges during setup.
 */
using System.Collections.Generic;
using UnityEngine;


public class ConciertoSurroundings : MonoBehaviour
{
    [System.Serializable]
    public class ConciertoEscenarioChange
    {
        public Loader.Escenario localization;
        public int casaActualJugador; //aqui apunto el id de la casa del jugador donde se va planetar el concierto.
        public GameObject surroundings; //conjunto de gameobjects que queremos activar/desactivar                          
        public Material skyboxMaterial;//material que queremos instanciar
    }

    public List<ConciertoEscenarioChange> changesList;

    public void InitChanges()
    {
        if (changesList == null || changesList.Count <= 0)
        {
            return;
        }

        foreach (ConciertoEscenarioChange item in changesList)
        {
            // If several entries match, each one activates its surroundings, and the last one with
            // a skybox material sets the final skybox.
            if (item.localization == Loader.ActualScene && item.casaActualJugador == Engine.Get().current_house)
            {
                if (item.surroundings != null && !item.surroundings.activeSelf)
                {
                    item.surroundings.SetActive(true);
                }

                if(item.skyboxMaterial != null)
                {
                    RenderSettings.skybox = item.skyboxMaterial;
                }

            }
            else
            {
                if (item.surroundings!=null && item.surroundings.activeSelf)
                {
                    item.surroundings.SetActive(false);
                }
            }
        }
    }
}
