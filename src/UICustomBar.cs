/*
 * Drives a layered fill bar with a text label. SetPercent shows a whole-plus-fraction amount on
 * the blue layer and hides the others, while SetDoublePercent shows a base value on blue and base
 * plus a bonus on green.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICustomBar : MonoBehaviour {
	public Image imgGreen;                        
	public Image imgBlue;                       
	public Image imgDanger;
	public Text label;

	//Skill affecting
	public Image[] skillAffect;
	public Image[] skillAffectIcon;

	/// <summary>
	/// Sets the percent, CAREFULL. you can pass a number !> 0-1, as amount
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="cap">Cap.</param>
	public void SetPercent(float amount, float cap) {
		//Make decimals fill smoothly.
		if (label != null) {
			// The label shows the whole part and blue shows the fractional part. Example: 3.4
			// gives the label 3 and a blue fill of 0.4.
			label.text = string.Empty + Mathf.FloorToInt(amount);
		}

		float amount2 = amount - Mathf.Floor(amount);

		if (imgBlue != null) {
			imgBlue.fillAmount = amount2;
			if (!imgBlue.gameObject.activeSelf) {
				imgBlue.gameObject.SetActive(true);
			}
		}

		if (imgGreen != null) {
			imgGreen.fillAmount = 0.0f;
			if (imgGreen.gameObject.activeSelf) {
				imgGreen.gameObject.SetActive(false);
			}
		}

		if (imgDanger != null) {
			imgDanger.fillAmount = 0.0f;
			if (imgDanger.gameObject.activeSelf) {
				imgDanger.gameObject.SetActive(false);
			}
		}

		// At or above the cap the blue layer is drawn full instead of showing the fraction.
		if (amount >= cap) {
			fill(1);
		}
	}

	/// <summary>
	/// Example: 0.5 and 0.2 give the label 50 +20, with the bonus in green markup, blue at 0.5 and
	/// green at 0.7. Unlike SetPercent, this needs label, blue and green all assigned.
	/// </summary>
	public void SetDoublePercent(float zero_to_one, float plus) {
		label.text = string.Empty + Mathf.FloorToInt(zero_to_one * 100);
		if (plus > 0) {
			label.text += " <color=#009900>+" + Mathf.FloorToInt(plus * 100) + "</color>";
		}
		imgBlue.fillAmount = zero_to_one;
		imgGreen.fillAmount = zero_to_one + plus;
		if (imgDanger != null) {
			imgDanger.fillAmount = 0;
		}
	}
	private void fill(float amount) {
		imgBlue.fillAmount = amount;
	}
}
