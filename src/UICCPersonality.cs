/*
 * Runs the personality step. It fills one box per Perks value, skipping Undefined and following
 * enum order. Choosing a box writes cc.selectedPerks, recolors every box and refills them. Next
 * starts disabled and is enabled by a box click.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UICCPersonality : MonoBehaviour
{
    public CharacterCreation cc;
    public Button buttonNext;
    public Text textCount;
    public UICCPersonalityBox[] boxes;

    void Awake() {
        buttonNext.interactable = false;
    }

    public void OnEnter()
    {
        FillBoxes();
        foreach(UICCPersonalityBox box in boxes) {
            if(box.selectedByDefault) {
                // Started only once, even if several boxes are marked as default.
                StartCoroutine("SetFirstSelected");
                break;
            }
        }
    }

    /// <summary>
    /// Precondition: boxes must hold at least one entry per non-Undefined perk, because box i gets
    /// the i-th such value.
    /// </summary>
    public void FillBoxes()
    {
        int i = 0;
        foreach(YoutuberDAO.Perks type in System.Enum.GetValues(typeof(YoutuberDAO.Perks)))
        {
            if(type == YoutuberDAO.Perks.Undefined)
                continue;

            boxes[i].Fill(type, cc.selectedPerks == type);
            i++;
        }
    }

    /// <summary>
    /// Waits until every box has run Start and set img, and then clicks each default box.
    /// </summary>
    IEnumerator SetFirstSelected() {
        foreach(UICCPersonalityBox box in boxes) {
            if(box.img == null) {
                while(box.img == null) {
                    yield return null;
                }
            }
        }
        foreach(UICCPersonalityBox box in boxes) {
            if(box.selectedByDefault) {
                box.button.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Refilling sets each toggle to match cc.selectedPerks.
    /// </summary>
    public void OnToggleChanged(int index)
    {
        if(boxes[index].toggle.isOn)
        {
            cc.selectedPerks = boxes[index].perk;
        }

        foreach(UICCPersonalityBox box in boxes)
        {
            if(box.toggle.isOn)
                box.img.color = box.colorSelected;
            else
                box.img.color = box.colorNormal;
        }
        
        FillBoxes();
    }
}
