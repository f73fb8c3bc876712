/*
 * Drives one note object: which direction marker is visible, whether normal or combo visuals are
 * shown, and which bar sprites are used. The sostenido value picks which set of visuals the state
 * methods switch: 0 or 1 use the large note objects, 2 uses the small note plus the bar. Init
 * should run first so the action-button sprite and the starting direction are set.
 */
using UnityEngine;

public class bola : MonoBehaviour 
{
    public bool soyPrimeraBola;
    public int direccion;
    public bool iniciarPulsada;
    public int sostenido; //0:no es nota sostenido;1:es nota sostenido;2:es barra sostenida
    public GameObject notaEstadoNormal;
    public GameObject notaEstadoCombo;
    public GameObject notaPequeEstadoNormal;
    public GameObject notaPequeEstadoCombo;
    public GameObject barraEstadoNormal;
    public GameObject barraEstadoCombo;
    public Sprite BarraComboBlue;
    public Sprite BarraComboYellow;
    public bool activa = true;
    public SpriteRenderer actionButton;
    public Transform[] direcciones;
    public MiniJuego.BolaData data;

    public void Init(int dir)
    {
        // If the gamepad gives a sprite for button A and an action button renderer is set, that
        // sprite is used, and the sprite drawn on the fifth direction marker is hidden.
        Sprite s = GamepadGUIController.GetButtonSprite(ButtonsJoystick.ButtonA);
        if (s != null && actionButton != null)
        {
            direcciones[4].GetComponent<SpriteRenderer>().enabled = false;
            actionButton.sprite = s;
        }
        Direccion(dir);
    }
    
    public void estadoNormal()
    {
        if (sostenido == 0 || sostenido == 1)
        {
            notaEstadoNormal.SetActive(true);
            notaEstadoCombo.SetActive(false);
        }
        else if(sostenido == 2)
        {
            notaPequeEstadoNormal.SetActive(true);
            notaPequeEstadoCombo.SetActive(false);

            barraEstadoNormal.SetActive(true);
            barraEstadoCombo.SetActive(false);
        }
    }
    
    public void estadoCombo()
    {
        if (sostenido == 0 || sostenido == 1)
        {
            notaEstadoNormal.SetActive(false);
            notaEstadoCombo.SetActive(true);
        }
        else if(sostenido == 2)
        {
            notaPequeEstadoNormal.SetActive(false);
            notaPequeEstadoCombo.SetActive(true);


            barraEstadoNormal.SetActive(false);
            barraEstadoCombo.SetActive(true);
        }

    }
    /// <summary>
    /// dir is 1-based: dir 1 shows direcciones[0], and dir 5 shows direcciones[4] and is the only
    /// value that also shows the action button. All other markers are hidden first.
    /// </summary>
    public void Direccion(int dir)
    {
        foreach (Transform d in direcciones)
        {
            d.gameObject.SetActive(false);
        }
        direcciones[dir-1].gameObject.SetActive (true);
        actionButton.gameObject.SetActive(dir == 5);
        direccion = dir;

    }
    public void ApagarDirecciones()
    {
        foreach (Transform d in direcciones)
        {
            d.gameObject.SetActive(false);
        }
    }
    public void ActivarBarraComboBlue()
    {
        // Changes the sprite on the normal bar object, while the yellow variant below changes the
        // combo bar object.
        barraEstadoNormal.GetComponent<SpriteRenderer>().sprite = BarraComboBlue;
    }    
    public void ActivarBarraComboYellow()
    {
        barraEstadoCombo.GetComponent<SpriteRenderer>().sprite = BarraComboYellow;
    }
}
