/*
 * Shows a persistent saving icon while SaveGameDataManager reports disk activity. A start event
 * shows the icon with its show animation. An end event runs one coroutine that waits, triggers the
 * hide animation and sound, then deactivates the icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISavingWarning : MonoBehaviour
{
	private static UISavingWarning _instance;
	public GameObject warningIcon;
	public Animator anim;

	Coroutine cour = null;

    private void Awake()
    {
		// Only the first instance survives scene loads; later copies destroy themselves.
		if(_instance == null) {
			_instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
    }

    // Start is called before the first frame update
    void Start()
    {
		warningIcon.SetActive(false);
    }

	private void OnEnable()
	{
		SaveGameDataManager.Instance.OnDiskOperationStarted += OnDiskOperationStarted;
		SaveGameDataManager.Instance.OnDiskOperationEnded += OnDiskOperationEnded;
	}

	private void OnDisable()
	{
		SaveGameDataManager.Instance.OnDiskOperationStarted -= OnDiskOperationStarted;
		SaveGameDataManager.Instance.OnDiskOperationEnded -= OnDiskOperationEnded;
	}

	void OnDiskOperationStarted()
	{
		if (!warningIcon.activeSelf)
		{
			warningIcon.SetActive(true);
			anim.Play("AC_Loading_Icon_Show");
		}
	}

	void OnDiskOperationEnded()
	{
		if (cour == null) {
			cour = StartCoroutine(HideWarningIcon());
		}
	}

	IEnumerator HideWarningIcon()
	{
		if (warningIcon.activeSelf)
		{
			// Realtime waits keep the one-second and two-second delays running when Time.timeScale
			// is 0.
			yield return new WaitForSecondsRealtime(1f);
			anim.SetTrigger("Hide");
			SoundManager.playSound("save_complete", 0.1f);
			yield return new WaitForSecondsRealtime(2f);
			warningIcon.SetActive(false);
			cour = null;
		}
	}
}
