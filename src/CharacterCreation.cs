/*
 * Loads the character-creation avatar and updates the loading bar as it goes. Awake creates a
 * fresh AvatarData. Start runs cLoad, which loads cloth data and UI images, dresses the customizer
 * and starts the idle dressing animations, then sets loaded. Apply does nothing until loaded is
 * set. Camera-move input rotates this object about its vertical axis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterCreation : MonoBehaviour
{
	#region VARIABLES

	[HideInInspector]
	public bool loaded = false;

	public AssetsLoader assets;
	public AvatarData avatar;
	public PlayerCustomizer customizer;
	public YoutuberDAO.Perks selectedPerks = YoutuberDAO.Perks.Undefined;

	private Camera mainCamera;

	private bool isHoldingIn;

	#endregion

	#region BEHAVIOUR

	private void OnEnable()
	{
		// Each += adds another handler. ActiveRotateCharacter(true) adds one as well, so calls
		// need matching -= to keep rotation at 90 degrees per unit of x.
		InputEventManager.OnCameraMove += OnCameraRotate;
	}

	private void OnDisable()
	{
		InputEventManager.OnCameraMove -= OnCameraRotate;
	}

	private void OnCameraRotate(float x, float y)
	{
		transform.Rotate(0f, 90f * x, 0f);
	}

	public void ActiveRotateCharacter(bool active)
	{
		if (active)
		{
			InputEventManager.OnCameraMove += OnCameraRotate;
		} else
		{
			InputEventManager.OnCameraMove -= OnCameraRotate;
		}
	}

	void Awake()
	{
		UILoading.instance.SetPercent(0.2f);

		mainCamera = Camera.main;
		selectedPerks = YoutuberDAO.Perks.Undefined;

		avatar = new AvatarData();
	}

	IEnumerator cLoad()
	{
		UILoading.instance.SetPercent(0.3f);

		ClothDAO.GetAll();

		UILoading.instance.SetPercent(0.5f);

		yield return StartCoroutine(AssetsLoader.Instance.cLoadUIImages());

		UILoading.instance.SetPercent(0.8f);

		yield return StartCoroutine(customizer.cCustomize(avatar, null, true));

		UILoading.instance.SetPercent(0.9f);

		Animator a = null;
		int numA = customizer.animatorsBasic.Count;
		for (int i = 0; i < numA; i++)
		{
			a = customizer.animatorsBasic[i];
			if (a == null)
				continue;

			a.Play("anim_dressing_idle", 0, 0);

			// Spreads progress over 0.9 to 1: with 4 animators, i = 2 gives 0.9 + 0.1 * 2 / 4 =
			// 0.95.
			float x = 0.9f + 0.1f * i / numA;
			UILoading.instance.SetPercent(x);
		}

		yield return null;

		UILoading.instance.SetPercent(1f);

		loaded = true;
		yield break;
	}

	public void Apply(PlayerCustomizer.Callback_OnFinishedCustomize _Callback)
	{
		if (!loaded)
			return;

		customizer.Customize(avatar, _Callback, true);
	}

	void Start()
	{
		StartCoroutine(cLoad());
	}
	#endregion
}
