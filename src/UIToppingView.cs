/*
 * Topping panel base that exposes a progress bar and a virtual per-frame update, which UIDrinkView
 * overrides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIToppingView : BaseUIView, IUIView
{
	[SerializeField] Image m_progressBar;

	public Image ProgressBar { get => m_progressBar; set => m_progressBar = value; }

	public virtual void CustomUpdate(float dt) { }
}
