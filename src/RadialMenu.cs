/*
 * Builds a circular menu of options, pauses the Engine while it is shown and resumes it on hide.
 * showMenu creates one option per entry at equal angles. Update turns the stick direction into an
 * option, selects its button and shows its icon and title in the center. Clicks report the option
 * id through the stored callback, while cancel hides the menu and reports -1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RadialMenu : MonoBehaviour {

    public Image centerImage;
    public Text titleSelection;
    public GameObject menu;
    public Transform optionsContainer;
    public GameObject optionPrefab;
    public Transform arrow;

    public float radius = 200;

    private OnOptionSelected callback;

    public bool active = false;

    private float angle_interval;
    private float angle_offset;

    private List<RadialMenuOption> radial_options;

    void EmptyTransform(Transform t)
    {
        List<GameObject> childs = new List<GameObject>();
        foreach (Transform child in t)
            childs.Add(child.gameObject);

        childs.ForEach(child => Destroy(child));
    }

    public void hideMenu()
    {
        active = false;
        menu.SetActive(false);

        if (Engine.Get() != null)
            Engine.Get().resume();
    }

    public void showMenu(List<MenuOption> options, OnOptionSelected _selectCallback, float _angle_offset = 0)
    {
        // An empty list returns before anything changes, leaving the previous menu as it was.
        if (options.Count == 0)
            return;
		
        // Options from an earlier showMenu are destroyed before the new ones are built.
        EmptyTransform(optionsContainer);
        
        callback = _selectCallback;
        angle_offset = _angle_offset;
        // The offset arrives in degrees and is kept in radians. The interval is 2π over the count,
        // so four options sit π/2 apart.
        angle_offset *= Mathf.Deg2Rad;

        // Radial menu math
        angle_interval = 2 * Mathf.PI / options.Count;

        radial_options = new List<RadialMenuOption>();

        int i = 0;
        foreach (var option in options)
        {
            var optionHolder = Instantiate(optionPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			optionHolder.transform.SetParent(optionsContainer, false);

            // Euclidean plane math
            float angle = i * angle_interval + angle_offset;
			// Option i sits at i times the interval plus the offset, radius units from the center.
			// With four options and no offset, option 0 is on the right and option 1 is above.
			Vector3 pos = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
			(optionHolder.transform as RectTransform).anchoredPosition3D = pos;

            var option_ui = optionHolder.GetComponent<RadialMenuOption>();
            if (option_ui != null)
                option_ui.Init(option, delegate (int id) {
                    if (callback != null)
                        callback(id);
                });

            optionHolder.SetActive(true);

            radial_options.Add(option_ui);

            i++;
        }

        menu.SetActive(true);

        active = true;

        if (Engine.Get() != null)
            Engine.Get().pause();
    }

    private void OnEnable()
    {
		InputEventManager.OnCancel += OnCancel;
    }

    private void OnDisable()
    {
		InputEventManager.OnCancel -= OnCancel;
    }

	void OnCancel()
	{
		if(!active) return;
		if(Engine.Get().tutorial.istutorialActive) return;
		hideMenu();
		
		if (callback != null)
			callback(-1);
	}

	void Start()
    {
        // Instances copy the prefab's inactive state, which is why each one is activated after
        // setup.
        optionPrefab.SetActive(false);
        hideMenu();
    }

    void Update()
    {
        if (active)
        {
            float h = Input.GetAxis("Vertical");
            float v = Input.GetAxis("Horizontal");
			
            // Worked case with four options and no offset: stick right gives 0, minus half an
            // interval is -π/4, wrapped to 7π/4, divided gives 3.5, so selected is 4-1-3 = 0, the
            // option on the right. Stick up gives 5π/4, then 2.5, then option 1. A centered stick
            // also yields 0, so it picks option 0.
            float a = Mathf.Atan2(-h, v);
			
			arrow.eulerAngles = new Vector3(0, 0, -a*Mathf.Rad2Deg);

            a -= (angle_interval / 2);
            if (a < 0) a = 2 * Mathf.PI + a;

            // Radial menu api
            a += angle_offset;
            a /= angle_interval;

            // Indices count down as the angle grows. A negative result wraps around, and the
            // modulo keeps it below the count.
            int selected = radial_options.Count -1 -(int)a;

            // UI options ordering quirks
            if (selected < 0) selected = radial_options.Count + selected;
            selected %= radial_options.Count;

            Debug.Log("selected=" + selected);

            selected = Mathf.Clamp(selected, 0, radial_options.Count - 1);

            radial_options[selected].button.Select();
            centerImage.sprite = radial_options[selected].data.icon;
            titleSelection.text = radial_options[selected].data.title;
        }
    }

    public class MenuOption {
        public Sprite icon;
        public string title;
        public int id;

        public MenuOption(Sprite _s,string _tit,int _id)
        {
            icon = _s;
            title = _tit;
            id = _id;
        }
    }

    public delegate void OnOptionSelected(int option);
}
