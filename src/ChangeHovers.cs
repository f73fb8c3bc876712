/*
 * Writes text into the label at index p, ignoring calls whose index is at or past the array's end.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class ChangeHovers : MonoBehaviour
{
    public Text[] hovertext;

    public void HoverText (string key, int p)
    {
        if (hovertext.Length == 0|| hovertext.Length<= p)
        {
            return;
        }
        hovertext[p].text = key;
    }
}
