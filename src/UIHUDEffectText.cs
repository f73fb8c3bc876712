/*
 * Sets up a floating delta label that shows positive values in green and negative ones in red.
 * DestroyThis removes the object when its animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUDEffectText : MonoBehaviour {
	public Color32 greenColor;
	public Color32 redColor;
	
	public Text numberLabel;
	
	/** Clean up for animation **/
	public void DestroyThis(){
		Destroy(this.gameObject);
	}
		
	public void InitMoney(float moneyDelta)
	{
		if (moneyDelta > 0) {
			// The cast truncates toward zero, so a delta of 0.4 still counts as positive and shows
			// the formatted 0 in green.
			numberLabel.text = LocaleManager.formatMoney((int)moneyDelta, 0);
			numberLabel.color = greenColor;
		} else if (moneyDelta < 0){
			numberLabel.text = LocaleManager.formatMoney((int)moneyDelta, 0);
			numberLabel.color = redColor;
		} else if (moneyDelta == 0) {
			// dont show anything when 0
			DestroyThis();
		}
	}

	public void InitNumber(long numberDelta)
	{
		// Zero leaves the label as it is and keeps the object.
		if (numberDelta > 0) {
			numberLabel.text = LocaleManager.formatNumber((int)numberDelta);
			numberLabel.color = greenColor;
		} else if (numberDelta < 0){
			numberLabel.text = LocaleManager.formatNumber((int)numberDelta);
			numberLabel.color = redColor;
		}
	}
}
