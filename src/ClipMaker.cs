/*
 * Drives one clip card in the video editor. Init copies a ClipData's card name, preview texture,
 * skill icons, points and render cost into the UI, then builds the in and out labels. The
 * VideoEditManager, set through setVideoManager, later recolours labels between neighbouring clips
 * and asks isAvailable or CheckCanBuy whether the card may be dragged. For gamepad play,
 * OnButtonClick starts a simulated drag and subscribes OnNavigate, OnCancel and OnOk to the input
 * events; the last two end the drag and unsubscribe, so the listeners live for one drag only.
 * Skill gains launch a particle effect from the card to the matching score counter of the top
 * panel, but only while the video cards popup is active.
 */
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class ClipMaker : MonoBehaviour
{
    /// <summary>
    /// isAvailable uses this as an upper bound: a card can be added only while the video holds
    /// fewer than this many clips.
    /// </summary>
    public const int MAX_CLIPS_IN_VIDEO = 7;
    /// <summary>
    /// Init sets this to a hash of the skill points, both label strings and a random number in
    /// 1111..9999, so two cards with identical data still usually get different ids.
    /// </summary>
    public string id;
    public Color label_ok;
    public Color label_ko;
    public Color label_normal_in;
    public Color label_normal_out;
    public Color label_start_end;
    public Color label_transition;
    /// <summary>
    /// labels_in and labels_out are parallel arrays indexed like the characters of data.in_val,
    /// out_val, in_col and out_col. The label methods loop over labels_out.Length and index both
    /// strings and both arrays with it, so each of them must be at least that long.
    /// </summary>
    public Image[] labels_in;
    public Image[] labels_out;
    public RawImage video_preview;
    public Sprite[] video_previews;
    public Text cardText;
    public Sprite[] skillIcons;
    public Image skillIcon;
    public Text skillValue;

    public Image copyrightIcon;

    /// <summary>
    /// Index 0 belongs to the first skill and index 1 to the second; Init hides both, then shows
    /// only those whose skill is non-zero.
    /// </summary>
    public Image[] skillImageColor;
    /// <summary>
    /// Indexed by skill - 1, like skillIcons, so a skill value of 3 picks element 2.
    /// </summary>
    public Sprite[] skillColor;


    public GameObject disabledImage;

    public Image skill2Icon;
    public Text skill2Value;

    public Text renderPoints;
    /// <summary>
    /// Init copies this from data.cost, and isAvailable compares it with the manager's remaining
    /// render points.
    /// </summary>
    public int renderPointsCost;

    public Action_card card;
    public ClipData data;

    public Image situationIcon;

    public RectTransform backgroundTransform;

    public VideoEditManager videoManager;

    [HideInInspector]
    public DragHandler dragHandlerClip;

    public Camera cameraUI;

    /// <summary>
    /// Throttles gamepad movement: it is cleared after each move and set again 0.15 seconds later,
    /// which allows at most one step per interval.
    /// </summary>
    private bool canMove = true;

    private bool hasChanged;


    private void OnEnable()
    {
        // Skips the camera lookup when no game exists or a load is in progress.
        if (Game.instanceLight == null || Game.instance.loading) return;

        // Takes the UI camera of the first active TMonitor among the game's objects; if there is
        // none, cameraUI keeps its previous value.
        TMonitor m = (TMonitor)Game.instance.tObjects.Find(o => o != null && o is TMonitor && o.isActiveAndEnabled);
        if (m != null) cameraUI = m.uiCam;
    }


    public void OnButtonClick()
    {
        // Runs only under gamepad control and only when CheckCanBuy has enabled the drag handler;
        // mouse users drag through DragHandler directly.
        if (dragHandlerClip.enabled && InputEventManager.IsGamePadControlled)
        {
            dragHandlerClip.ImitateOnBeginDrag();
            // Ends gamepad navigation of the editor panel so the stick moves this clip instead of
            // the cursor; OnCancel and OnOk start the panel again.
            if(GamepadGUIController.instance != null) GamepadGUIController.instance.EndPanel(videoManager.ui_video_editor.gameObject);
            if (UIBoxCursorPad.instance)
            {
                UIBoxCursorPad.instance.ShowCursor(false);
            }
            // Must be paired with RemoveListenersEndDrag, which OnCancel and OnOk call;
            // subscribing twice without removing would run each handler twice per event.
            AddListenersBeginDrag();
            // Shows an arrow child expected under this card, or logs an error when it is absent.
            var aux = transform.Find("FlechaGamepad(Clone)");
            if (aux)
                aux.gameObject.SetActive(true);
            else
                Debug.LogError("Flecha NULL");
        }
    }

    public void AddListenersBeginDrag()
    {
        InputEventManager.OnNavigateUINoRetard += OnNavigate;
        InputEventManager.OnCancel += OnCancel;
        InputEventManager.OnOK += OnOk;
    }

    public void RemoveListenersEndDrag()
    {
        InputEventManager.OnNavigateUINoRetard -= OnNavigate;
        InputEventManager.OnCancel -= OnCancel;
        InputEventManager.OnOK -= OnOk;
    }

    void OnNavigate(float up, float down, float left, float right)
    {
        if (InputEventManager.IsGamePadControlled)
        {
            if (!this.canMove)
                return;

            // Moves the card one place among its siblings. A stick value above 0.2 to the left or
            // right shifts the index by one, with left taking priority, and the result is clamped
            // to 0..childCount-1. With 5 siblings, pushing right from index 4 gives 5, which is
            // clamped back to 4.
            int index = this.transform.GetSiblingIndex();

            if (left > 0.2f)
            {
                index--;
            }
            else if (right > 0.2f)
            {
                index++;
            }                
            
            if (index > this.transform.parent.childCount - 1) index = this.transform.parent.childCount - 1;
            if (index < 0) index = 0;
            
            this.transform.SetSiblingIndex(index);
            // Sibling order is clip order, so the points and the publish button are recomputed
            // after every move.
            this.videoManager.recalculatePoints();
            this.videoManager.ui_video_editor.UpdatePublishButton();

            this.canMove = false;
            StartCoroutine(Utils.DelayedFunction(
                    () =>
                    {
                        this.canMove = true;
                    }, 0.15f));
        }
    }
    
    void OnCancel()
    {
        if (InputEventManager.IsGamePadControlled)
        {
            // Passing true makes the drag handler put the clip back under its original parent at
            // its recorded index.
            dragHandlerClip.ImitateOnEndDrag(true);
            RemoveListenersEndDrag();
            // Restarts panel navigation after the controller's firstDelay, whereas OnOk restarts
            // it immediately.
            if (GamepadGUIController.instance != null)
                StartCoroutine(Utils.DelayedFunction(()=>{
                    GamepadGUIController.instance.StartPanel(videoManager.ui_video_editor.gameObject);
                }, GamepadGUIController.instance.firstDelay));
        }
    }
    
    void OnOk()
    {
        if (InputEventManager.IsGamePadControlled)
        {
            dragHandlerClip.ImitateOnEndDrag(false);
            RemoveListenersEndDrag();
            if (GamepadGUIController.instance != null) GamepadGUIController.instance.StartPanel(videoManager.ui_video_editor.gameObject);
            // Puts the cursor on the first available clip, otherwise on the first available
            // effect, otherwise on the publish button.
            if (!videoManager.ui_video_editor.MoveCursorToFirstClipAvailable() && !videoManager.ui_video_editor.MoveCursorToFirstEffectAvailable())
            {
                videoManager.ui_video_editor.MoveCursorToPublishVideo();
            }
        }
    }

    public void setVideoManager(VideoEditManager _vManager)
    {
        this.videoManager = _vManager;
    }

    public void ChangeSituationIcon(Sprite icon)
    {
        situationIcon.sprite = icon;
    }
    
    /// <summary>
    /// Applies the data's bonus, then returns through incr1 and incr2 how far each skill's points
    /// now exceed the card's base points; base 10 and bonused 14 gives incr1 = 4. Both outputs are
    /// zeroed first. A positive gain on a skill the card has starts the effect with no delay.
    /// </summary>
    public void IncrementSkillMultiplier(ref long incr1, ref long incr2)
    {
        incr1=0;
        incr2=0;
        data.ApplyBonus();
        incr1 = (long)data.Skill_points - (long)card.Skill_points;
        incr2 = (long)data.Skill2_points - (long)card.Skill2_points;
            
        if (card.Skill > 0)
        {
            skillValue.text = "" + data.Skill_points;

            if (incr1 > 0)
            {
                if (UIController.instance.activePopup != null && UIController.instance.activePopup is UIVideoCardsGame)
                {
                    // card.Skill - 1 selects the destination counter in StartFx; when the effect
                    // finishes, the callback animates the bubble of that same skill.
                    IEnumerator chain = StartFx(skillImageColor[0].gameObject, card.Skill - 1, delegate ()
                    {
                        UIPanelTopPasosVideo.instance.AnimBubbleBox((long)card.Skill - 1);
                    }, 0);

                    // Started on UIController rather than on this card, so the coroutine is tied
                    // to the controller's lifetime.
                    UIController.instance.StartCoroutine(chain);
                }
            }
        }

        if (card.Skill2 > 0)
        {
            skill2Value.text = "" + data.Skill2_points;

            if (incr2 > 0)
            {
                if (UIController.instance.activePopup != null && UIController.instance.activePopup is UIVideoCardsGame)
                {
                    IEnumerator chain = StartFx(skillImageColor[1].gameObject, card.Skill2 - 1, delegate ()
                    {
                        UIPanelTopPasosVideo.instance.AnimBubbleBox((long)card.Skill2 - 1);
                    }, 0);

                    UIController.instance.StartCoroutine(chain);
                }
            }
        }
    }

    /// <summary>
    /// Must run before any other member that reads data or card. It also disables dragging until
    /// CheckCanBuy decides otherwise.
    /// </summary>
    public void Init(ClipData _data)
    {
        this.data = _data;
        this.card = data.card;
        if (card == null)
        {
            Debug.Log("clipmaker is null");
        }
        cardText.text = CardsDAO.GetCardName(card.Id);
        video_preview.texture = data.texture;
        dragHandlerClip = GetComponent<DragHandler>();
        dragHandlerClip.enabled = false;

        skillImageColor[0].gameObject.SetActive(false);
        skillImageColor[1].gameObject.SetActive(false);

        if (card.Skill > 0)
        {
            skillImageColor[0].gameObject.SetActive(true);
            skillIcon.gameObject.SetActive(true);
            skillValue.text = "" + data.Skill_points;
            skillIcon.sprite = skillIcons[card.Skill - 1];
            skillImageColor[0].sprite = skillColor[card.Skill - 1];

            if (data.Skill_points > 0)
            {
                // Plays the same effect as IncrementSkillMultiplier, but after half a second, and
                // it is triggered by any positive point value rather than by a gain.
                if (UIController.instance.activePopup != null && UIController.instance.activePopup is UIVideoCardsGame)
                {
                    IEnumerator chain = StartFx(skillImageColor[0].gameObject, card.Skill - 1, delegate ()
                    {
                        UIPanelTopPasosVideo.instance.AnimBubbleBox((long)card.Skill - 1);
                    }, 0.5f);

                    UIController.instance.StartCoroutine(chain);
                }
            }
        }
        else
        {
            skillValue.text = "";
            skillIcon.gameObject.SetActive(false);
        }



        if (card.Skill2 > 0)
        {
            skillImageColor[1].gameObject.SetActive(true);
            skill2Icon.gameObject.SetActive(true);
            skill2Value.text = "" + data.Skill2_points;
            skill2Icon.sprite = skillIcons[card.Skill2 - 1];
            skillImageColor[1].sprite = skillColor[card.Skill2 - 1];

            if (data.Skill2_points > 0)
            {
                if (UIController.instance.activePopup != null && UIController.instance.activePopup is UIVideoCardsGame)
                {
                    IEnumerator chain = StartFx(skillImageColor[1].gameObject, card.Skill2 - 1, delegate ()
                    {
                        UIPanelTopPasosVideo.instance.AnimBubbleBox((long)card.Skill2 - 1);
                    }, 0.5f);

                    UIController.instance.StartCoroutine(chain);
                }
            }
        }
        else
        {
            skill2Value.text = "";
            skill2Icon.gameObject.SetActive(false);
        }

        if (copyrightIcon != null) copyrightIcon.gameObject.SetActive(false);



        renderPointsCost = (int)data.cost;
        renderPoints.text = "" + data.cost;


        id = Utils.Md5Sum("" + data.Skill_points + data.out_val + data.in_val + UnityEngine.Random.Range(1111, 9999));

        ShowLabels();
    }



    /// <summary>
    /// Coroutine that waits delay seconds, then maps type 0..4 to the green, orange, brown, magenta
    /// or blue counter of the top panel and its effect colour, falling back to green for any other
    /// value. It then spawns the effect from origin towards that counter and passes the callback
    /// along.
    /// </summary>
    private IEnumerator StartFx(GameObject origin, long type, ParticleFX.OnAnimFinish _callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        GameObject destination = null;
        YoutubersEnums.FXType fxtype;

        switch (type)
        {
            case 0:
                destination = UIPanelTopPasosVideo.instance.GreenScore.gameObject;
                fxtype = YoutubersEnums.FXType.green;
                break;
            case 1:
                destination = UIPanelTopPasosVideo.instance.OrangeScore.gameObject;
                fxtype = YoutubersEnums.FXType.orange;
                break;
            case 2:
                destination = UIPanelTopPasosVideo.instance.BrownScore.gameObject;
                fxtype = YoutubersEnums.FXType.brown;
                break;
            case 3:
                destination = UIPanelTopPasosVideo.instance.MagentaScore.gameObject;
                fxtype = YoutubersEnums.FXType.violet;
                break;
            case 4:
                destination = UIPanelTopPasosVideo.instance.BlueScore.gameObject;
                fxtype = YoutubersEnums.FXType.blue;
                break;
            default:
                destination = UIPanelTopPasosVideo.instance.GreenScore.gameObject;
                fxtype = YoutubersEnums.FXType.green;
                break;
        }

        UISpawner.StartGUIExpFX(origin, destination, fxtype, _callback);
        yield return null;
    }

    /// <summary>
    /// Greys out the card and disables dragging when isAvailable fails; Init must already have
    /// fetched the drag handler.
    /// </summary>
    public void CheckCanBuy()
    {
        if (isAvailable())
        {
            if (disabledImage != null)
                disabledImage.SetActive(false);
            dragHandlerClip.enabled = true;
        }
        else
        {
            if (disabledImage != null)
                disabledImage.SetActive(true);
            dragHandlerClip.enabled = false;
        }
    }

    public bool isAvailable()
    {
        // A card costing 3 with 5 points remaining and 6 clips placed is available; with 7 clips
        // it is not, whatever the points.
        return renderPointsCost <= videoManager.GetRestingRenderPoints() && videoManager.GetClipCount() < MAX_CLIPS_IN_VIDEO;
    }

    public void HideLabels()
    {
        // Hides both label rows by deactivating the parent of the first label in each row.
        labels_out[0].transform.parent.gameObject.SetActive(false);
        labels_in[0].transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows each label i whose in_val or out_val character is '1' and hides the rest. Visible in
    /// labels are reset to the normal in colour, while out labels keep their current colour.
    /// </summary>
    public void ShowLabels()
    {
        if (copyrightIcon != null)
        {
            if (data.card.Copyright > 0)
            {
                copyrightIcon.gameObject.SetActive(true);
            }
            else
            {
                copyrightIcon.gameObject.SetActive(false);
            }
        }

        labels_out[0].transform.parent.gameObject.SetActive(true);
        labels_in[0].transform.parent.gameObject.SetActive(true);

        for (int i = 0; i < labels_out.Length; i++)
        {
            if (this.data.out_val[i] == '1')
            {
                labels_out[i].gameObject.SetActive(true);
            }
            else
            {
                labels_out[i].gameObject.SetActive(false);
            }
            if (this.data.in_val[i] == '1')
            {
                labels_in[i].gameObject.SetActive(true);
                labels_in[i].color = label_normal_in;
            }
            else
            {
                labels_in[i].gameObject.SetActive(false);
            }
        }
    }

    public void ChangeToBinCursor()
    {
        GameCursor.instance.SetCursor(GameCursor.CursorType.BIN, false);
    }

    public void ChangeToNormalCursor()
    {
        GameCursor.instance.SetCursor(GameCursor.CursorType.GRAB, false);
    }

    void Update()
    {
    }

    /// <summary>
    /// Colours this clip's out labels and next_clip's in labels pair by pair. An out 'r' gets the
    /// fail colour, an in 'v' the ok colour, and 'n' on either side the normal colour; any other
    /// character leaves that label as it is. The loop length comes from this clip's labels_out and
    /// is used for both clips.
    /// </summary>
    public void applyCombinationLabels(ClipMaker next_clip)
    {
        for (int i = 0; i < labels_out.Length; i++)
        {
            if (data.out_col[i] == 'r')
            {
                labels_out[i].color = label_ko;
            }
            else if (data.out_col[i] == 'n')
            {
                labels_out[i].color = label_normal_out;
            }

            if (next_clip.data.in_col[i] == 'v')
            {
                next_clip.labels_in[i].color = label_ok;
            }
            else if (next_clip.data.in_col[i] == 'n')
            {
                next_clip.labels_in[i].color = label_normal_in;
            }
        }
    }

    /// <summary>
    /// Colours the in labels of the first clip: 'a' gives the start/end colour, 'n' the normal
    /// colour, and other characters leave the label unchanged.
    /// </summary>
    public void applyStartingLabels()
    {
        for (int i = 0; i < labels_out.Length; i++)
        {
            if (data.in_col[i] == 'a')
            {
                labels_in[i].color = label_start_end;
            }
            else if (data.in_col[i] == 'n')
            {
                labels_in[i].color = label_normal_in;
            }
        }
    }

    /// <summary>
    /// Colours the out labels of the last clip the same way, keyed on 'r'.
    /// </summary>
    public void applyEndingLabels()
    {
        for (int i = 0; i < labels_out.Length; i++)
        {
            if (data.out_col[i] == 'r')
            {
                labels_out[i].color = label_start_end;
            }
            else if (data.out_col[i] == 'n')
            {
                labels_out[i].color = label_normal_out;
            }
        }
    }

    /// <summary>
    /// Both reset methods only rerun ShowLabels, which restores visibility and in-label colours but
    /// leaves out-label colours untouched.
    /// </summary>
    public void resetLeftTransitions()
    {
        ShowLabels();
    }

    public void resetRightTransitions()
    {
        ShowLabels();
    }

    /// <summary>
    /// Returns every label to its normal colour before showing the labels again;
    /// DragHandler.resetClip calls this when a clip goes back to its original place.
    /// </summary>
    public void resetColors()
    {
        for (int i = 0; i < labels_out.Length; i++)
        {
            labels_out[i].color = label_normal_out;
            labels_in[i].color = label_normal_in;
        }

        ShowLabels();

        videoManager.ui_video_editor.UpdatePublishButton();
    }
}
