/*
 * Test driver that dresses a fresh default avatar through the customizer, hides the loading
 * object, and points the optional cloth editor at the piece chosen in its dropdown. Pressing a
 * mouse button over the collider named Player and dragging spins this object with horizontal mouse
 * movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterCustomizerTest : MonoBehaviour
{
	public GameObject goLoading;
	public AvatarData avatar;
	public PlayerCustomizer customizer;
	public bool showCustomizer;
	public GameObject info;
	public RectTransform content;
	public UIClothPropertiesEditor editor;

	private UIBoxCursorPad cursorPad;

	private bool isHoldingIn;

	void Start()
	{
		if (goLoading != null)
		{
			goLoading.SetActive(true);
		}

		StartCoroutine(cLoad());

		cursorPad = UIBoxCursorPad.instance;
	}

	IEnumerator cLoad()
	{
		if (editor != null)
		{
			yield return editor.InitEditor();
		}

		yield return null;
		yield return null;

		avatar = new AvatarData();

		customizer.Customize(avatar, null, true);

		// Turns on every renderer under the customizer after dressing.
		Renderer[] renderers = customizer.gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in renderers)
		{
			rend.enabled = true;
		}

		yield return null;

		if (goLoading != null)
		{
			goLoading.SetActive(false);
		}

		yield return null;

		if (editor != null)
		{
			editor.dropdownSelection.value = 0;
			notifyEditor();
		}

		UILoading.instance.HideLoading();
		yield break;
	}

	public void notifyEditor(int i)
	{
		// The dropdown index is cast directly, so the options must follow the ClothType enum's
		// value order.
		notifyEditor((CustomizerDAO.ClothType)i);
	}

	public void notifyEditor()
	{
		notifyEditor(editor.dropdownSelection.value);
	}

	public void notifyEditor(CustomizerDAO.ClothType type)
	{
		// Looks up the avatar's current piece for that cloth type, filtered by the avatar's sex as
		// an int.
		DAO.Cloth_item clothItem = ClothDAO.GetClothByPiece(avatar.GetPiece(type), (int)avatar.sex);
		editor.ClothItemChanged(clothItem);
	}

	private string ColorToHex(Color32 color)
	{
		string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");

		return hex;
	}

	void Update()
	{
		Ray ray = Camera.main.ScreenPointToRay(cursorPad.ScreenPosition());
		RaycastHit hit;

		// Holding starts only while a button is down and the cursor-pad ray hits Player. It
		// continues off the model until both buttons are released.
		if (Physics.Raycast(ray, out hit))
		{
			if (hit.collider.gameObject.name == "Player")
			{
				if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
				{
					isHoldingIn = true;
				}
			}
		}

		if (!Input.GetMouseButton(0) && !Input.GetMouseButton(1))
		{
			isHoldingIn = false;
		}
		if (isHoldingIn)
		{
			transform.Rotate(0f, 90f * Input.GetAxis("Mouse X"), 0f);
		}
	}
}
