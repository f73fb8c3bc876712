/*
 * One selectable box in the stories list: Init stores the owning screen and story, takes its title
 * from the screen's GetStoryInfo, and wires selection so that choosing the box calls the screen's
 * SelectEncargo with this box's story.
 */
using DAO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEncargosBox : MonoBehaviour
{
    public enum StoryBoxType
    {
        Event,
        Encargo
    }

    [Header("UI Encargos Box")]
    public Button mainButton;               //Yeah, used as main background and invisible button to show info

    public Text titleText;
    public Image descImage;

    //Local vars
    [HideInInspector]
    public StoryBoxType boxtype;
    [HideInInspector]
    public DAO.Story storyDB;
    [HideInInspector]
    public Story story;

    UIEncargos parent;

    /// <summary>
    /// Runs on each fresh clone before it is shown and activates the object itself at the end.
    /// </summary>
    public void Init(UIEncargos _parent, StoryBoxType _boxtype, DAO.Story _storyDB)
    {
        parent = _parent;
        boxtype = _boxtype;
        storyDB = _storyDB;

        Story_data storyData = DAO.DAOExcel.Story_data.getByid(storyDB.Type);

        if (descImage != null)
            descImage.sprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;

        //Get Title and Description
        string titletext, desc;
        parent.GetStoryInfo(storyDB, out titletext, out desc);

        //Not in GamePad, use onclick
        if (mainButton != null && ! InputEventManager.IsGamePadControlled) 
        {
            // Listeners are cleared first so that initialising the box again never stacks
            // duplicate OnSelect handlers.
            mainButton.onClick.RemoveAllListeners();
            mainButton.onClick.AddListener(OnSelect);
        }
        else
        {
            // Under gamepad control, selection follows pointer hover. The entry is added only when
            // no EventTrigger exists, so a trigger already on the object keeps its own entries and
            // gets none from here.
            var eventTrigger = GetComponent<EventTrigger>(); //Gamepad Control and with mouse hover

            if (eventTrigger == null)
            {
                eventTrigger = gameObject.AddComponent<EventTrigger>();

                EventTrigger.Entry ev = new EventTrigger.Entry();
                ev.eventID = EventTriggerType.PointerEnter;
                ev.callback.AddListener((data) => { OnSelect(); });
                eventTrigger.triggers.Add(ev);
            }
        }

        titleText.text = titletext;

        gameObject.SetActive(true);
    }

    private void OnSelect()
    {
        parent.SelectEncargo(storyDB);
    }
}
