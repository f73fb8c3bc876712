/*
 * Loads the room set for the current channel when GenerateChannelObjects runs. It reads the
 * channel type and house number, loads the prefab for that type with the house number appended,
 * and parents it under that type's anchor; a type whose anchor is unset gets nothing. Yields
 * between load and instantiate spread the work over frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectsLoaderChannel : MonoBehaviour {
    public Transform gamingChannelAnchor;
    public Transform musicChannelAnchor;
    public Transform cocinaChannelAnchor;
    /// <summary>
    /// Refreshed from ChannelDAO and Engine on every call.
    /// </summary>
    ChannelDAO.ChannelType channelType;

    int NumHouse;
    Vector3 vectorZero = Vector3.zero;
    Quaternion quatZero = Quaternion.identity;
    /// <summary>
    /// The house number is appended directly: house 2 gives "Gaming/CONSOLES_POSITIONER_HOUSE_2",
    /// while the cocina name has no underscore and gives
    /// "Cocina/Cocina_setsRooms/COOKING_SET_HOUSE2".
    /// </summary>
    string gamingChannelPrefabName = "Gaming/CONSOLES_POSITIONER_HOUSE_";
    string musicChannelPrefabName = "Musica/MusicStudioRoom_";
    string cocinaChannelPrefabName = "Cocina/Cocina_setsRooms/COOKING_SET_HOUSE";

    public IEnumerator GenerateChannelObjects()
    {
        DAO.Channel channel = ChannelDAO.getChannel();
        channelType = (ChannelDAO.ChannelType)channel.Type;
        NumHouse = Engine.Get().current_house;

        if (this.channelType == ChannelDAO.ChannelType.Gaming && this.gamingChannelAnchor != null)
        {
            //load gaming room
            GameObject groupPrefab = Resources.Load<GameObject>(gamingChannelPrefabName + NumHouse);
            yield return null;

            GameObject groupObject = GameObject.Instantiate(groupPrefab, vectorZero, quatZero) as GameObject;
            yield return null;

            if (groupObject != null)
            {
                // The instance is created at zero with identity rotation and parented without
                // keeping world values, so it sits on the anchor's origin.
                groupObject.transform.SetParent(this.gamingChannelAnchor, false);
            }
        }
        else if (this.channelType == ChannelDAO.ChannelType.Music && this.musicChannelAnchor != null)
        {
            //load music room
            GameObject groupPrefab = Resources.Load<GameObject>(musicChannelPrefabName + NumHouse);
            yield return null;

            GameObject groupObject = GameObject.Instantiate(groupPrefab, vectorZero, quatZero) as GameObject;
            yield return null;

            if (groupObject != null)
            {
                groupObject.transform.SetParent(this.musicChannelAnchor, false);
            }

            yield return null;
        }
        else if (this.channelType == ChannelDAO.ChannelType.Cocina && this.cocinaChannelAnchor != null)
        {
            //load cocina room
            GameObject groupPrefab = Resources.Load<GameObject>(cocinaChannelPrefabName + NumHouse);
            yield return null;

            GameObject groupObject = GameObject.Instantiate(groupPrefab, vectorZero, quatZero) as GameObject;
            yield return null;

            if (groupObject != null)
            {
                groupObject.transform.SetParent(this.cocinaChannelAnchor, false);
            }

            yield return null;
        }
    }
}
