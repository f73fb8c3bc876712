/*
 * Component that only holds inspector references to two images and three texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpItem : MonoBehaviour {

    public Image image;
    public Image imageTienda;
    public Text textup;
    public Text textNum;
    public Text textExtra;
}
