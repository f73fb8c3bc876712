/*
 * Displays one personality perk: its localized name, its good and bad hover texts, and its left
 * and right icons for both the card and its hover. When isDynamic is false, Start applies the perk
 * set in the inspector. Otherwise callers pass one to SetPerk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoPerk : MonoBehaviour
{
	[Header("Only if it's not dynamic")]
	public YoutuberDAO.Perks perk;
	public Color color2;
	public Text labelPerk;
	public Image imag1;
	public Image imag2;
	public List<Sprite> spritePerksLeft;
	public List<Sprite> spritePerksRight;



	[Header("Hover")]
	public Text labelHoverLeft;
	public Text labelHoverRight;
	public Image imgHoverLeft;
	public Image imgHoverRight;

	[Header("General")]
	public bool isDynamic = true;

	[Header("UI")]
	public Color colorWhite = Color.white;

	void Start()
	{
		if (!isDynamic)
			SetPerk(perk);
	}

	public void SetPerk(YoutuberDAO.Perks _perk)
	{
		perk = _perk;

		labelPerk.text = LocaleManager.getLiteral(_perk.ToString().ToLower());

		labelHoverLeft.text = LocaleManager.getLiteral(_perk.ToString().ToLower() + "_hover_good");
		labelHoverRight.text = LocaleManager.getLiteral(_perk.ToString().ToLower() + "_hover_bad");

		if (_perk == YoutuberDAO.Perks.Undefined)
		{

			imag1.sprite = null;
			imag2.sprite = null;
			imgHoverLeft.sprite = null;
			imgHoverRight.sprite = null;
			return;
		}

		// The sprite lists are indexed by the perk value minus one, so value 1 uses entry 0. Only
		// that entry tints the left icons with color2. Every other perk resets them to colorWhite,
		// because the same Images are reused.
		int index = (int)_perk - 1;
		imag1.sprite = spritePerksLeft[index];
		imag2.sprite = spritePerksRight[index];
		imgHoverLeft.sprite = spritePerksLeft[index];
		imgHoverRight.sprite = spritePerksRight[index];

		if (index == 0)
		{
			imag1.color = color2;
			imgHoverLeft.color = color2;
		}
		else
		{
			imag1.color = colorWhite;
			imgHoverLeft.color = colorWhite;
		}
	}
}
