using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Missing project class: UIDesafioCocinaColab, one dish slot of step 2 of the cooking challenge
// (UIDesafioCocina): shows the dish, the collaborator chosen to cook it, and a list of
// collaborator cards (UIColabBox) with their skill for the tool that cooks the dish.
public class UIDesafioCocinaColab : MonoBehaviour
{
    public GameObject contentGO;
    public GameObject emptyGO;
    public Image platoIcon;
    public Text platoName;
    public Text colabName;
    public Image colabIcon;
    public GameObject CollabListGO;
    public Transform collabListParent;
    public UIColabBox colabBoxTemplate;

    UIDesafioCocina uiParent;
    int slot;
    List<YoutuberController> collaborators = new List<YoutuberController>();
    List<UIColabBox> boxes = new List<UIColabBox>();

    /// <summary>
    /// plato is the main of the dish (UIDesafioCocina.platosSelected); the tool that cooks it comes
    /// from the challenge data. One card is made per collaborator, none selected yet.
    /// </summary>
    public void init(int plato, CSVBasedGameData csvData, List<YoutuberController> _collaborators, UIDesafioCocina _uiParent, int _slot)
    {
        uiParent = _uiParent;
        slot = _slot;
        contentGO.SetActive(true);
        emptyGO.SetActive(false);
        CollabListGO.SetActive(false);

        platoIcon.sprite = uiParent.platosSprites[plato];
        platoName.text = LocaleManager.getLiteral("cook_minigame_food_" + plato.ToString());

        BaseGameData.ToolData toolInfo = csvData.Tools[csvData.GetToolFromMain(plato)];

        ClearList();
        collaborators.AddRange(_collaborators);
        for (int i = 0; i < collaborators.Count; i++)
        {
            UIColabBox box = Instantiate(colabBoxTemplate, collabListParent);
            box.gameObject.SetActive(true);
            box.init(collaborators[i], false, toolInfo, this);
            boxes.Add(box);
        }
        clearSelection();
    }

    /// <summary>
    /// A slot without a dish takes no collaborator.
    /// </summary>
    public void initEmpty()
    {
        ClearList();
        clearSelection();
        contentGO.SetActive(false);
        CollabListGO.SetActive(false);
        emptyGO.SetActive(true);
    }

    void ClearList()
    {
        for (int i = 0; i < boxes.Count; i++)
        {
            Destroy(boxes[i].gameObject);
        }
        boxes.Clear();
        collaborators.Clear();
    }

    public void onOpenSelectColab()
    {
        CollabListGO.SetActive(true);
    }

    public void onCloseSelectColab()
    {
        CollabListGO.SetActive(false);
    }

    /// <summary>
    /// Called by a card of the list (and by UIDesafioCocina for the default pick): the
    /// collaborator takes this slot and the parent frees any other slot that held them.
    /// </summary>
    public void onSelectColab(YoutuberController colab)
    {
        colabName.text = YoutuberDAO.GetYoutuber(colab.GetID()).Name;
        Game.instance.youtubeGen.GetPhoto(colab,
            delegate (Sprite photo, Object data) {
                colabIcon.sprite = photo;
            }, null);
        CollabListGO.SetActive(false);
        uiParent.collabSelected(colab, slot);
    }

    /// <summary>
    /// Removes the collaborator of this slot and tells the parent.
    /// </summary>
    public void onDeleteColab()
    {
        clearSelection();
        uiParent.collabSelectionDeleted(slot);
    }

    public void clearSelection()
    {
        colabName.text = string.Empty;
        colabIcon.sprite = null;
    }

    /// <summary>
    /// Marks on the cards every collaborator that holds a slot of the challenge.
    /// </summary>
    public void refreshSelecteds(YoutuberController[] selecteds)
    {
        for (int i = 0; i < boxes.Count; i++)
        {
            bool isSelected = false;
            for (int j = 0; j < selecteds.Length; j++)
            {
                if (selecteds[j] != null && selecteds[j].GetID() == collaborators[i].GetID())
                    isSelected = true;
            }
            boxes[i].selectedGO.SetActive(isSelected);
        }
    }
}
