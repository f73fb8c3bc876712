/*
 * Shows a two-option switch whose state is an integer direction: -1 marks the first checkmark and
 * label, +1 the second. Every change made through Direction or Interactable redraws the visuals. A
 * nonzero DirectionInteractable forces the direction, blocks button presses and paints the other
 * option's label with the disabled color.
 */
using UnityEngine;
using UnityEngine.UI;

//
// Toggle completamente personalizable
//
public class CustomToggle : MonoBehaviour
{
    public GameObject[] checkmarks;
    public Text[] labels;

    public Color colorLabelDefault;
    public Color colorLabelDisabled;
    public Color colorLabelActive;

    /// <summary>
    /// Starts at -1, so Awake shows the first option as active; values other than -1 and +1 leave
    /// both checkmarks off.
    /// </summary>
    private int _direction = -1;

    public int Direction
    {
        get { return _direction; }
        set
        {
            _direction = value; RecalculateVisuals();
        }
    }

    private bool _interactable = true;

    public bool Interactable
    {
        get { return _interactable; }
        set
        {
            _interactable = value;
            RecalculateVisuals();
        }
    }

    private int _directionInteractable;

    void Awake()
    {
        RecalculateVisuals();
    }

    public int DirectionInteractable
    {
        get
        {
            return _directionInteractable;
        }
        set
        {
            _directionInteractable = value;

            // A value of 0 only releases the lock, without changing or redrawing the direction; a
            // nonzero value goes through the Direction setter, which redraws.
            if (_directionInteractable != 0)
            {
                Direction = _directionInteractable;
            }

        }
    }

    public void OnButtonPress()
    {
        if (!_interactable)
            return;

        if (_directionInteractable != 0)
            return;
        
        // Flips -1 to +1 and back again.
        Direction *= -1;
    }

    /// <summary>
    /// Needs at least two entries in both checkmarks and labels. Both sides are reset first, and
    /// the disabled color is applied last, so it overrides the active color.
    /// </summary>
    void RecalculateVisuals()
    {
        checkmarks[0].SetActive(false);
        checkmarks[1].SetActive(false);
        labels[0].color = colorLabelDefault;
        labels[1].color = colorLabelDefault;

        if (_direction == -1)
        {
            checkmarks[0].SetActive(true);
            labels[0].color = colorLabelActive;
        }
        else if (_direction == +1)
        {
            checkmarks[1].SetActive(true);
            labels[1].color = colorLabelActive;
        }

        if (DirectionInteractable == +1)
        {
            labels[0].color = colorLabelDisabled;
        }
        else if (DirectionInteractable == -1)
        {
            labels[1].color = colorLabelDisabled;
        }
    }
}
