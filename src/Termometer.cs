/*
 * Drives a small gauge that shows a localized title, a number and an Image fill. Init and
 * ShowValueInstant both show the object only when a text key is given, and set the title either
 * way. Init clears the value and both fills. ShowValueInstant writes the number and sets only the
 * main fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class Termometer : MonoBehaviour {
    [Header("basic")]
    public Text title;
    public Text value;
    public Image termo;
    [Header("buuf modifier")]
    public Image termo2;
    public Color colorTemperaturaBuff_GOOD;
    public GameObject iconBuff_GOOD;
    public Color colorTemperaturaBuff_BAD;
    public GameObject iconBuff_BAD;
    private int init_value;
    private int final_value;

    /*
     * ¿QUE NO HACE?
     * Poner los valores en movimiento a los termometros
     */
    public void Init(string text)
    {
        if (!string.IsNullOrEmpty(text))
            this.gameObject.SetActive(true);
        else
            this.gameObject.SetActive(false);

        title.text = LocaleManager.getLiteral(text);
        value.text= "";
        if(termo!=null) termo.fillAmount=0;
        if(termo2!=null) termo2.fillAmount=0;
    }
    public void ShowValueInstant(string text, int finalValue)
    {
        if (!string.IsNullOrEmpty(text))
            this.gameObject.SetActive(true);
        else
            this.gameObject.SetActive(false);

        title.text = LocaleManager.getLiteral(text);
        value.text = LocaleManager.formatNumber(finalValue);

        // The fill is a fraction of 100, so a value of 75 gives 0.75. The second fill is left as
        // Init set it.
        if (termo != null)
            termo.fillAmount = finalValue / 100f;
    }
}
