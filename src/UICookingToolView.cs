/*
 * Cooking tool progress panel that switches the status icon and bar colour between cooking,
 * overcooking and burned states. ProgressBar is public, so its fill can be set from outside.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICookingToolView : BaseUIView, IUIView
{
	[SerializeField] Sprite m_cookingIcon;
	[SerializeField] Sprite m_overcookingIcon;
	[SerializeField] Sprite m_burnedIcon;

	[SerializeField] Image m_progressBar;
	[SerializeField] Image m_statusIcon;

	[SerializeField] Color m_cooKingColor = Color.green;
	 [SerializeField] Color m_overCooKingColor = Color.yellow;
	[SerializeField] Color m_burnedColor = Color.red;

	public Image ProgressBar { get => m_progressBar; set => m_progressBar = value; }
	public Color CooKingColor { get => m_cooKingColor; set => m_cooKingColor = value; }
	public Color OverCooKingColor { get => m_overCooKingColor; set => m_overCooKingColor = value; }
	public Color BurnedColor { get => m_burnedColor; set => m_burnedColor = value; }

	public void CustomUpdate(float dt) { }

	public void Cooking()
	{
		ProgressBar.color = CooKingColor;
		m_statusIcon.sprite = m_cookingIcon;
		ProgressBar.fillOrigin = (int)Image.Origin180.Bottom;
	}

	public void OverCooking()
	{
		// Overcooking changes only the icon and fill origin and leaves the bar's colour as it was.
		// The overcooking colour is exposed through OverCooKingColor.
		m_statusIcon.sprite = m_overcookingIcon;
		ProgressBar.fillOrigin = (int)Image.Origin180.Bottom;
	}

	public void Burned()
	{
		ProgressBar.color = BurnedColor;
		m_statusIcon.sprite = m_burnedIcon;
		// Burned fills the bar completely, whatever the progress was.
		ProgressBar.fillAmount = 1;
	}
}
