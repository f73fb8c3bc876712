/*
 * Drives one talent button on the talent tree screen. UITalentTree passes in a Talent and the
 * shared action panel through UpdateData and installs the rank-up callback with SetRankUp. A
 * click, wired in Awake, checks availability, points and max rank before calling back and
 * redrawing. UpdateData shows one of four states: maxed, unowned and available, unowned and
 * locked, or partly ranked.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UITalent : MonoBehaviour
{
    public delegate void OnRankUp(object data);
    public int talentID;
    public Talent talent;
    public GameObject boxActive;
    public GameObject boxEnabled;
    public GameObject boxDisabled;
    public GameObject boxTextDescription;
    public Text rankText;
	[Header ("Hover")]
	public Image talentImage2;
	public Image talentImage;
    public Text textTitleHover2, textTitleHover, textRankHover;
	public Text textRequisito, descriptionRank1, descriptionRank2;
	public Text active1, active2;
    private OnRankUp rankUp;
    /// <summary>
    /// The same panel is handed to every box and each UpdateData sets its visibility, so the box
    /// updated last decides whether it shows.
    /// </summary>
    private GameObject padboxActivesAction;

    public void SetRankUp(OnRankUp _rankUp)
    {
        rankUp = _rankUp;
    }

    void Awake(){
        // Needs a Button on the same GameObject; without one GetComponent returns null and this
        // line throws.
        this.gameObject.GetComponent<Button>().onClick.AddListener( delegate() { OnButtonRankUp();} );
    }

    public void UpdateData(Talent _talent, GameObject _padboxActivesAction)
    {
        talent = _talent;
        padboxActivesAction = _padboxActivesAction;


		// Copies the sprite from talentImage2, so talentImage must be assigned whenever
		// talentImage2 is.
		if( talentImage2 != null ){
			talentImage.sprite = talentImage2.sprite;
		}

        if (rankText != null)
            rankText.text = ""+talent.rank+" / "+talent.rankMax;

        if (textRankHover != null)
            textRankHover.text = ""+talent.rank+" / "+talent.rankMax;

        if (textTitleHover != null)
            textTitleHover.text = LocaleManager.getLiteral(""+talent.literal);

        if (textTitleHover2 != null)
            textTitleHover2.text = LocaleManager.getLiteral(""+talent.literal);

        if (descriptionRank1 != null)
            descriptionRank1.text = LocaleManager.getLiteral(""+talent.literal+ "_desc" );
        
        // The second description only appears for talents with more than one rank.
        if (descriptionRank2 != null && talent.rankMax > 1)
        {
            descriptionRank2.gameObject.SetActive(true);
            descriptionRank2.text = LocaleManager.getLiteral(""+talent.literal + "_desc2");
        }

        if (talent.id == 1)
        {
            if (talent.rank > 0)
            {
                boxDisabled.SetActive(false);
                boxEnabled.SetActive(false);
            }
            else
            {
                boxEnabled.SetActive(true);
            }
        }

        if (descriptionRank2 != null ) {
            if (talent.rankMax > 1) {
                descriptionRank2.transform.parent.gameObject.SetActive (true);
            } else {
                descriptionRank2.transform.parent.gameObject.SetActive (false);
            }
        }

        // Maxed needs rank above 0, so a talent with rankMax 0 goes to the rank 0 branch.
        if ( talent.rank == talent.rankMax && talent.rank > 0 )
        {
            textRequisito.gameObject.SetActive(false);

            boxEnabled.SetActive(false);
            boxDisabled.SetActive(false);

            if (boxActive != null) {
                boxActive.SetActive(true);
            } 
            else
            {
                // With no active box assigned, the enabled box stands for the maxed state.
                boxEnabled.SetActive(true);
            }

			if (active1 != null) {
				active1.enabled = true;
			} 
			if (active2 != null) {
				active2.enabled = true;
			} 
            padboxActivesAction.SetActive(false);
        }
        else
        {
            if (talent.rank == 0)
            {
                if (talent.isAvailable)
                {
                    textRequisito.gameObject.SetActive(false);
                    if (boxActive != null) {
                        boxActive.SetActive(false);
                    }
                    boxEnabled.SetActive(true);
                    boxDisabled.SetActive(false);
                    padboxActivesAction.SetActive(true);
                }
                else
                {
                    textRequisito.gameObject.SetActive(true);
                    // Locked talents show their level and prerequisite text from the controller.
                    textRequisito.text = "" + LocaleManager.getLiteral("_requires_talent") + " " + Game.instance.GetEngine().talentController.getConditionsAsString(talent);
                    if (boxActive != null) {
                        boxActive.SetActive(false);
                    }
                    boxEnabled.SetActive(false);
                    boxDisabled.SetActive(true);
                    padboxActivesAction.SetActive(false);
                }
				if (active1 != null) {
					active1.enabled = false;
				} 
				if (active2 != null) {
					active2.enabled = false;
				} 
            }
            else
            {
                // A partly ranked talent shows the active box, hides the action panel and turns on
                // only the first active label.
                if (talent.isAvailable)
                {
                    textRequisito.gameObject.SetActive(false);
                }
                else
                {
                    textRequisito.gameObject.SetActive(true);
                    textRequisito.text = "" + LocaleManager.getLiteral("_requires_talent") + " " + Game.instance.GetEngine().talentController.getConditionsAsString(talent);
                }
                if (boxActive != null) {
                    boxActive.SetActive(true);
                }
                boxEnabled.SetActive(false);
                boxDisabled.SetActive(false);
                padboxActivesAction.SetActive(false);

				if (active1 != null) {
					active1.enabled = true;
				} 
				if (active2 != null) {
					active2.enabled = false;
				} 
			}


        }
	}

    public void OnButtonOpenInfo()
    {
        UpdateData(talent, padboxActivesAction);
    }

    public void OnButtonRankUp()
    {
        // Only calls back when the talent is available, points remain and the rank is below max;
        // SetRankUp must have run, or the null callback throws.
        if (talent.isAvailable && Engine.Get().youtuber.talentPoints > 0 && talent.rank < talent.rankMax) 
        {
            rankUp(talent);
            UpdateData(talent, padboxActivesAction);
        }
    }
}
