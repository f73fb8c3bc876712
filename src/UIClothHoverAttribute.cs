/*
 * Fills one hover row that describes a clothing attribute. A dress code or dress code colour row
 * shows only a bold localized name and a dress code icon. A social or motivation reward row shows
 * a name, the raw increase, a coloured signed result in brackets and a stat icon. For the dress
 * code types the integer passed as increase doubles as the enum value, and result is read only for
 * the reward types. Every branch sets which of the four widgets are visible, so a reused row shows
 * only the widgets its type needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIClothHoverAttribute : MonoBehaviour
{

    /// <summary>
    /// Selects the branch in SetAttribute; any value other than these four leaves the row
    /// untouched.
    /// </summary>
    public enum EAttributeType
    {
        RewardMotivation,
        RewardSocial,
        Dresscode_color,
        Dresscode
    }

    /// <summary>
    /// Stat icons: index 0 for social rows, index 1 for motivation rows.
    /// </summary>
    public Sprite[] spriteIcons;
    /// <summary>
    /// Dress code icons are looked up by fixed index; the Deporte case reads index 8, so the array
    /// needs at least nine entries whenever that value occurs.
    /// </summary>
    public Sprite[] spriteDresscodesIcons;

    public Image imageIcon;
    public Text labelName;
    public Text labelModifier;
    public Text labelResult;

    /// <summary>
    /// Result colours as 0–255 channel bytes: green for a positive result, red for zero or
    /// negative.
    /// </summary>
    private Color32 colorGreen = new Color32(0,207,7,255);
    private Color32 colorRed = new Color32(255, 79, 88,255);

    /// <summary>
    /// increase is either a reward amount or, for the dress code types, the enum value to show;
    /// result is the signed total change shown for reward types.
    /// </summary>
    public void SetAttribute(EAttributeType _type, int increase, int result)
    {
        if (_type == EAttributeType.Dresscode) {
            imageIcon.enabled = true;
            labelModifier.enabled = false;
            labelResult.enabled = false;
            labelName.enabled = true;

            // The locale key is built from the raw integer, e.g. increase 3 gives "_dress_code_3",
            // so a key must exist for every value passed.
            labelName.text = LocaleManager.getLiteral("_dress_code_" + increase);
            labelName.fontStyle = FontStyle.Bold;

            // A value that matches no case keeps whatever sprite the image already had, with the
            // icon left enabled.
            ClothDAO.Dresscode value = ((ClothDAO.Dresscode)increase);
            switch (value) {
                case ClothDAO.Dresscode.Nada:
                    // Nada hides the icon but keeps the bold name label.
                    imageIcon.enabled = false;
                    break;
                case ClothDAO.Dresscode.Informal:
                    imageIcon.sprite = spriteDresscodesIcons[3];
                    break;
                case ClothDAO.Dresscode.Formal:
                    imageIcon.sprite = spriteDresscodesIcons[2];
                    break;
                case ClothDAO.Dresscode.Disfraz:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.Dresscode.Deporte:
                    imageIcon.sprite = spriteDresscodesIcons[8];
                    break;
            }                   
        }

        else if (_type == EAttributeType.Dresscode_color)
        {
            imageIcon.enabled = true;
            labelModifier.enabled = false;
            labelResult.enabled = false;
            labelName.enabled = true;

            // Same key scheme as dress codes, e.g. increase 2 looks up "_dress_code_color_2".
            labelName.text = LocaleManager.getLiteral("_dress_code_color_" + increase);
            labelName.fontStyle = FontStyle.Bold;

            ClothDAO.DresscodeColor value = ((ClothDAO.DresscodeColor)increase);
            switch (value) {
                case ClothDAO.DresscodeColor.Nada:
                    imageIcon.enabled = false;
                    break;
                case ClothDAO.DresscodeColor.Blanco:
                    imageIcon.sprite = spriteDresscodesIcons[0];
                    break;
                case ClothDAO.DresscodeColor.Negro:
                    imageIcon.sprite = spriteDresscodesIcons[4];
                    break;
                case ClothDAO.DresscodeColor.Rojo:
                    imageIcon.sprite = spriteDresscodesIcons[5];
                    break;
                case ClothDAO.DresscodeColor.Verde:
                    imageIcon.sprite = spriteDresscodesIcons[6];
                    break;
                // The colours from Chef onward all share icon 1, the same icon the Disfraz dress
                // code uses.
                case ClothDAO.DresscodeColor.Chef:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Rockstar:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Gotico_1:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Gotico_2:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Gotico_3:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Karate_blanco:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Karate_rojo:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Karate_negro:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Karate_blanco_negro:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Karate_amarillo:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Superhero_antman:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Superhero_greenlantern:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Superhero_spiderman:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Superhero_maravilla:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Superhero_increible:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
                case ClothDAO.DresscodeColor.Superhero_cuadros:
                    imageIcon.sprite = spriteDresscodesIcons[1];
                    break;
            }            
        }

        else if (_type == EAttributeType.RewardSocial)
        {

            imageIcon.enabled = true;
            labelModifier.enabled = true;
            labelResult.enabled = true;
            labelName.enabled = true;

            labelName.text = LocaleManager.getLiteral("_stats_social");
            // The modifier shows the increase without a sign, e.g. 5 becomes "5".
            labelModifier.text = "" + increase;

            string strresult = "" + result;

            // Only a strictly positive result turns green and gains a plus sign: 4 gives "(+4)" in
            // green, 0 gives "(0)" in red and -2 gives "(-2)" in red.
            if (result > 0)
            {
                labelResult.color = colorGreen;
                strresult = "+" + result;
            }

            else
            {
                labelResult.color = colorRed;
            }
                
            labelResult.text = "(" + strresult + ")";

            // Social rows use stat icon 0.
            imageIcon.sprite = spriteIcons[0];

        }

        else if (_type == EAttributeType.RewardMotivation)
        {

            imageIcon.enabled = true;
            labelModifier.enabled = true;
            labelResult.enabled = true;
            labelName.enabled = true;

            // Motivation rows mirror the social branch except for the locale key and stat icon 1.
            labelName.text = LocaleManager.getLiteral("_stats_felicidad");
            labelModifier.text = "" + increase;

            string strresult = "" + result;

            if (result > 0)
            {
                labelResult.color = colorGreen;
                strresult = "+" + result;
            }

            else
            {
                labelResult.color = colorRed;
            }

            labelResult.text = "(" + strresult + ")";

            imageIcon.sprite = spriteIcons[1];
        }
    }
}
