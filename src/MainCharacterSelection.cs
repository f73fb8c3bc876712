/*
 * Spawns the main menu character. Awake initializes custom player prefs and starts from
 * force_one_time_channel. It replaces that with the first save slot's channel when a configured
 * entry matches, then instantiates the matching entry's prefab from Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainCharacterSelection : MonoBehaviour
{
    [Serializable]
    public class CharacterData
    {
        public ChannelDAO.ChannelType type;
        public string prefabName;
    }

    public List<CharacterData> characters;
    public ChannelDAO.ChannelType force_one_time_channel;


    private void Awake()
    {
        PlayerPrefsCustom.Initialize(() =>
        {
            InputEventManager.ConfigureInputFirstExecution();
        });

        ChannelDAO.ChannelType channel = force_one_time_channel;
        var slots = SaveGameDataManager.Instance.GetSlots();

        if (slots.Count > 0)
        {
            var savegame = SaveGameDataManager.SaveMetadata.parse(slots[0]);
            foreach (var c in characters)
            {
                // There is no break here, so if several entries match, the last one wins. A saved
                // channel with no matching entry keeps the forced default.
                if (savegame.channel_type == (int)c.type)
                {
                    channel = c.type;
                }
            }
        }

        foreach (var c in characters)
        {
            if (c.type == channel)
            {
                applyCustomization(c);
                // Only the first matching entry is spawned.
                break;
            }
        }
    }

    private void applyCustomization(CharacterData data)
    {
        GameObject prefab = Resources.Load("MainMenuChars/" + data.prefabName) as GameObject;
        Instantiate(prefab, Vector3.zero, Quaternion.identity);
    }
}
