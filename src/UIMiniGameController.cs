/*
 * Scene-wide minigame HUD, reachable through the static Instance that Awake assigns. Other views
 * use it to parent their panels and to read its canvas and client anchors. It shows time, points
 * and combo. The rival score appears only after ActivateRival reveals the rival panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMiniGameController : MonoBehaviour
{
	public static UIMiniGameController Instance;

	[SerializeField] public GameObject root;

	[SerializeField] Text m_time;
	[SerializeField] Text m_points;
	[SerializeField] Text m_combo;
	[SerializeField] Canvas m_canvas;

	[SerializeField] Text m_rivalPoints;
	[SerializeField] Text m_Rivalcombo;
	[SerializeField] Image m_playerPicture;
	[SerializeField] Image m_enemyPicture;

	[SerializeField] RectTransform[] m_clientsUIAnchors;


	 [SerializeField] Animator m_animatorForScreen;

	 [SerializeField] GameObject m_tutorialCanvas;


	 public Canvas Canvas { get => m_canvas; set => m_canvas = value; }
	public Image PlayerPicture { get => m_playerPicture; set => m_playerPicture = value; }
	public Image EnemyPicture { get => m_enemyPicture; set => m_enemyPicture = value; }
	public RectTransform[] ClientsUIAnchors { get => m_clientsUIAnchors; private set => m_clientsUIAnchors = value; }
	  public GameObject TutorialCanvas { get => m_tutorialCanvas; private set => m_tutorialCanvas = value; }

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Whichever controller runs Init last becomes Instance. The rival panel starts hidden.
		Instance = this;
		m_rivalPoints.transform.parent.gameObject.SetActive(false);

	}

	public void UpdateUI(float time, float points, int combo, float rivalPoints, int rivalChainCombo)
	{
		// Time is given in seconds and shown as mm:ss from the TimeSpan parts, so 125.7 shows
		// 02:05. An hour or more drops the hours, so 3661 shows 01:01.
		TimeSpan timeSpan = TimeSpan.FromSeconds(time);
		m_time.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
		m_points.text = points.ToString();
		m_combo.text = combo.ToString();

		// Rival texts update only while their panel is active in the hierarchy.
		if (m_rivalPoints.transform.parent.gameObject.activeInHierarchy == true)
		{
			m_rivalPoints.text = rivalPoints.ToString();
			m_Rivalcombo.text = rivalChainCombo.ToString();
		}
	}

	public void SetCountDownTime(float time)
	{
		m_animatorForScreen.SetTrigger("Intro");

	}

	public void ActivateRival()
	{
		m_rivalPoints.transform.parent.gameObject.SetActive(true);
	}
	public void ActivateGameUI(bool enable)
	{
		Canvas.gameObject.SetActive(enable);

	}

}
