/*
 * Runs a character-creation editor in which a row of category buttons opens either a sex panel or
 * a grid of clothing boxes, each with a row of colour swatches. Awake caches item lists per cloth
 * type for each sex and creates 100 hidden editor boxes that Fill reuses; colour boxes are
 * instantiated fresh and destroyed by EmptyColor. Pointer-enter on a box previews a piece straight
 * on cc.avatar, pointer-exit restores the pending choices in toEquip through EquipSelected, and a
 * click replaces the pending choice. Apply callbacks set a flag and a cloth type, and Update turns
 * these into one animator trigger on a later frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector references must be assigned before Awake runs, because Awake hides both templates
/// without null checks.
/// </summary>
public class UICCEditor : MonoBehaviour
{
    public CharacterCreation cc;
    public GameObject originalEditorBox;
    public Transform trContent;
    public GameObject originalColorBox;
    public Transform trContentColor;
    public GameObject goColors;
    public Transform trSexContentColor;
    public GameObject goSexColors;
    public GameObject goPanelSex;
    public GameObject goPanelOther;
    public Text panelTitle;
    public GameObject previousButton;
    /// <summary>
    /// Indexed 0 to 10 by the OnButton methods, so it needs at least 11 entries; the selected
    /// category's button is the only one left non-interactable.
    /// </summary>
    public Button[] buttons;
    /// <summary>
    /// Read in parallel with buttons by ActiveButtons, so it must be at least as long as buttons.
    /// </summary>
    public GameObject[] selectedButtonBoxes;
    public GameObject alertPanel;
    public UICCEditorBox boxMale;
    public UICCEditorBox boxFemale;

    /// <summary>
    /// Swatches currently on screen. They are not pooled: EmptyColor destroys them and clears the
    /// list.
    /// </summary>
    private List<UICCColorBox> instances_color;
    /// <summary>
    /// Pool of editor boxes, where an inactive box counts as free; Empty hides them all and
    /// GetAvailableBox reactivates them one at a time.
    /// </summary>
    private List<UICCEditorBox> instances;

    private CustomizerDAO.ClothType lasttype;
    /// <summary>
    /// Male items per type from GetClothNoColor with sex argument 0. Fill sorts these lists in
    /// place, and the click, hover and swatch handlers swap entries for coloured variants, so the
    /// lists also hold the variant each box last showed.
    /// </summary>
    private Dictionary<CustomizerDAO.ClothType, List<DAO.Cloth_item>> piecesMale;
    private Dictionary<CustomizerDAO.ClothType, List<DAO.Cloth_item>> piecesFemale;
    /// <summary>
    /// Full item list per type from GetCloth, used only to look up a box's Store_icon_path by Id.
    /// </summary>
    private Dictionary<CustomizerDAO.ClothType, List<DAO.Cloth_item>> allPieces;

    /// <summary>
    /// Set inside Apply callbacks and consumed by Update; only the type written last before Update
    /// runs gets animated.
    /// </summary>
    bool triggerClothanimWhenPossible = false;
    CustomizerDAO.ClothType typeToTrigger;
    /// <summary>
    /// Pending choice per cloth type, created lazily. EquipSelected writes every entry back onto
    /// the avatar, which undoes hover previews; a sex change clears it.
    /// </summary>
    private Dictionary<CustomizerDAO.ClothType, DAO.Cloth_item> toEquip;

    private CustomizerDAO.ClothType currentwindowType;
    /// <summary>
    /// Index of the open category; OnActiveNextButton advances it and wraps to 0.
    /// </summary>
    private int currentButton;
   
    private void OnEnable()
    {
    }


    private void OnDisable()
    {
    }
    /// <summary>
    /// Re-enables all category buttons and hides every panel, then re-applies the pending choices
    /// so any unfinished hover preview is undone. The if checks use Unity's object truthiness, so
    /// unassigned panels are skipped.
    /// </summary>
    public void OnCancel()
    {
        ActiveButtons();
        if (goPanelOther)
            goPanelOther.SetActive(false);
        if (goPanelSex)
            goPanelSex.SetActive(false);
        if (goColors)
            goColors.SetActive(false);
        if (goSexColors)
            goSexColors.SetActive(false);

        EquipSelected();
    }

    /// <summary>
    /// The open category is taken to be the first non-interactable button, because each OnButton
    /// method disables its own button. If buttons 3 is disabled and dir is -1, category 2 opens;
    /// there is no wrap, and nothing happens if no button is disabled or the target index is out of
    /// range.
    /// </summary>
    private void OnMenuNavigation(int dir)
    {
        int n = -1;
        for (int i = 0; i < buttons.Length; i++)
        {
            if (!buttons[i].interactable)
            {
                n = i;
                break;
            }
        }
        if (n != -1)
        {
            n = n + dir;
            if (n >=0 && n < buttons.Length)
            {
                OnActiveButton(n);
            }
        }
    }

    /// <summary>
    /// The templates are hidden so only clones appear in the layouts. The caches and the pool must
    /// exist before any Fill call.
    /// </summary>
    void Awake()
    {
        originalEditorBox.SetActive(false);
        originalColorBox.SetActive(false);
        instances = new List<UICCEditorBox>();
        instances_color = new List<UICCColorBox>();
        piecesMale = new Dictionary<CustomizerDAO.ClothType, List<DAO.Cloth_item>>();
        piecesFemale = new Dictionary<CustomizerDAO.ClothType, List<DAO.Cloth_item>>();
        allPieces = new Dictionary<CustomizerDAO.ClothType, List<DAO.Cloth_item>>();
        // Dictionary.Add throws on a repeated key, so each type may appear only once in
        // ClothDataValuesHelper.
        for(int j = 0; j < CustomizerDAO.ClothDataValuesHelper.Length; j++)
        {
            CustomizerDAO.ClothType key = CustomizerDAO.ClothDataValuesHelper[j];
            // The last argument 0 or 1 matches Fill, which treats sex 0 as male and any other
            // value as female.
            List<DAO.Cloth_item> list = ClothDAO.GetClothNoColor(key,true,0); ;
            piecesMale.Add(key, list);
            list = ClothDAO.GetClothNoColor(key, true,1);
            piecesFemale.Add(key, list);

            // Kept apart from the per-sex lists because Fill looks icons up here by Id.
            allPieces.Add(key, ClothDAO.GetCloth(key));
        }
        // Preallocates 100 hidden boxes so opening a category normally reuses objects instead of
        // instantiating them.
        for (int i=0;i<100;i++)
        {
            UICCEditorBox newbox = GetNewBox();
            newbox.gameObject.SetActive(false);
            instances.Add(newbox);
        }
    }

    /// <summary>
    /// Returns silently until the first Fill creates toEquip. Each entry is set with SetPieceDirect
    /// and followed by its own Apply; each callback captures its own iteration's pair, so the last
    /// callback to run decides which type Update animates.
    /// </summary>
    public void EquipSelected()
    {
        if (toEquip == null)
            return;

        foreach (KeyValuePair<CustomizerDAO.ClothType, DAO.Cloth_item> key in toEquip)
        {
            cc.avatar.SetPieceDirect(key.Key, (int)key.Value.Id);
            cc.Apply(() =>
            {
                triggerClothanimWhenPossible = true;
                typeToTrigger = key.Key;

            });
        }
    }

    void ResetItemsToDefault()
    {
        
    }

    /// <summary>
    /// Same behaviour as OnCancel.
    /// </summary>
    public void OnEnter()
    {
        OnCancel();
    }

    /// <summary>
    /// Clears the highlight on every pooled box, including hidden ones, and makes each clickable
    /// unless its lock overlay is showing.
    /// </summary>
    void EmptySelected()
    {
        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].selected.SetActive(false);
            instances[i].button.interactable = !instances[i].goLock.activeSelf;
        }
    }

    /// <summary>
    /// Both colour panels are hidden here; fillColors and FillSex turn the right one back on when
    /// there are colours to show.
    /// </summary>
    void EmptyColor()
    {
        for (int i = 0; i < instances_color.Count; i++)
        {
            Destroy(instances_color[i].gameObject);
        }
        instances_color.Clear();
        goSexColors.SetActive(false);
        goColors.SetActive(false);
    }

    /// <summary>
    /// Returns the first inactive pooled box after activating it; if all 100 are in use, a new box
    /// is instantiated under trContent.
    /// </summary>
    UICCEditorBox GetAvailableBox()
    {
        UICCEditorBox result = instances.Find(b => { return !b.gameObject.activeSelf; });
        if (result != null)
        {
            result.gameObject.SetActive(true);
            return result;
        }
        return this.GetNewBox();
    }

    /// <summary>
    /// The sex panel is always hidden; the clothing panel is hidden only when disalbeOther is true.
    /// </summary>
    void Empty(bool disalbeOther)
    {
        for (int i = 0; i < instances.Count; i++)
        {
            instances[i].gameObject.SetActive(false);
        }
        goPanelSex.SetActive(false);
        if (disalbeOther)
            goPanelOther.SetActive(false);
    }

    /// <summary>
    /// Builds the sex panel and the skin swatches. Clicking either sex box sets the sex, drops all
    /// pending choices, resets the avatar with Default, and after Apply rebuilds this panel so the
    /// highlight and skin colours match the new sex.
    /// </summary>
    void FillSex()
    {
        Empty(true);
        // Must come before the swatches are built, because GetBoxColor picks trSexContentColor
        // only while this panel is active.
        goPanelSex.SetActive(true);

        boxMale.Fill(null, data =>
        {
            cc.avatar.sex = AvatarData.ESex.Male;
            if (toEquip != null)
                toEquip.Clear();

            cc.avatar.Default();
            ResetItemsToDefault();
            cc.Apply(() =>
            {
                FillSex();
            });
        }
        , null);

        boxFemale.Fill(null, data =>
        {
            cc.avatar.sex = AvatarData.ESex.Female;
            if (toEquip != null)
                toEquip.Clear();
            cc.avatar.Default();
            ResetItemsToDefault();

            cc.Apply(() =>
            {
                FillSex();
            });
        }
        , null);

        // Highlights the box for the current sex; a sex value other than Male or Female leaves
        // both highlights as they were.
        if(cc.avatar.sex == AvatarData.ESex.Male)
        {
            if(boxMale.selected != null)
            {
                boxMale.selected.SetActive(true);
            }

            if(boxFemale.selected != null)
            {
                boxFemale.selected.SetActive(false);
            }
        }
        else if (cc.avatar.sex == AvatarData.ESex.Female)
        {
            if (boxMale.selected != null)
            {
                boxMale.selected.SetActive(false);
            }

            if (boxFemale.selected != null)
            {
                boxFemale.selected.SetActive(true);
            }
        }


        // The avatar's skin piece, whose Id_cloth marks the selected swatch. An avatar without a
        // skin piece is not handled, because p is dereferenced below.
        DAO.Avatar_piece p = (cc.avatar.pieces as List<DAO.Avatar_piece>).Find(p2 => { return p2.Enum_type == (int)CustomizerDAO.ClothType.skin; });
        EmptyColor();
        // colors and items are read as parallel arrays by index, so they must be the same length.
        Color[] colors = CustomizerDAO.GetColors(CustomizerDAO.ClothType.skin, cc.avatar.sex, 0, 0);
        DAO.Cloth_item[] items = CustomizerDAO.GetColorsCloth(CustomizerDAO.ClothType.skin, cc.avatar.sex, 0, 0);
        if (colors != null && colors.Length > 0)
        {
            if (colors.Length == 0)
                goSexColors.SetActive(false);
            else
                goSexColors.SetActive(true);

            // The 1.25 factor brightens the tinted swatch colour in the loop below.
            float multiplier = 1;
            multiplier = 1.25f;

            for (int i = 0; i < colors.Length; i++)
            {
                // Only the first 11 skin colours get a swatch.
                if (i < 11)
                {
                    UICCColorBox box = GetBoxColor();
                    Color c = colors[i];
                    bool isSelected = items[i].Id == p.Id_cloth;
                    c.a = 1;
                    // Each channel is multiplied by the tint and by 1.25. A white swatch becomes
                    // about (1.157, 0.951, 0.868), because 236/255, 194/255 and 177/255 are each
                    // scaled by 1.25; Unity does not clamp Color.
                    box.Fill(isSelected, c * new Color32(236, 194, 177, 255) * multiplier, items[i].Color, data =>
                    {
                        // The unboxing cast works only if the value handed back is a boxed long.
                        int color = (int)(long)data;
                        // A skin colour goes straight onto the avatar and is not recorded in
                        // toEquip.
                        cc.avatar.SetColor(CustomizerDAO.ClothType.skin, color);
                        cc.Apply(null);
                    });
                    instances_color.Add(box);
                }
            }
        }
        else
        {
            goSexColors.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the clothing panel for one type. It sets the title, seeds the pending choice, sorts
    /// the cached list, sets up one pooled box per item with click, hover and exit handlers, and
    /// then builds the colour swatches for the equipped item.
    /// </summary>
    void Fill(CustomizerDAO.ClothType type, int sex)
    {
        Empty(true);

        // Types with no case here, such as neck, keep whatever title was shown before.
        switch (type)
        {
            case CustomizerDAO.ClothType.hair:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_hair").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.eyes:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_eyes").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.mouth:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_mouth").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.beard:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_beard").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.hat:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_hat").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.torso:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_shirt").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.legs:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_pant").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.shoes:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_shoes").ToUpper();
                    break;
                }
            case CustomizerDAO.ClothType.glasses:
                {
                    panelTitle.text = LocaleManager.getLiteral("character_editor_glasses").ToUpper();
                    break;
                }
        }
        if (!goPanelOther.activeSelf)
            goPanelOther.SetActive(true);


        // The avatar must already hold a piece of this type, because Id_cloth is read from it
        // without a check.
        DAO.Avatar_piece current_piece_equipped = (cc.avatar.pieces as List<DAO.Avatar_piece>).Find(p => { return p.Enum_type == (int)type; });
        if (toEquip == null)
            toEquip = new Dictionary<CustomizerDAO.ClothType, DAO.Cloth_item>();

        // Seeding happens only on the first visit to a type, so a choice made earlier survives
        // reopening. Without this entry, EquipSelected could not restore the piece after a hover.
        if (!toEquip.ContainsKey(type))
        {
            DAO.Cloth_item item = ClothDAO.dClothItems[type].Find(c => { return c.Id == current_piece_equipped.Id_cloth; });
            toEquip.Add(type, item);
        }

        List<DAO.Cloth_item> allThings = null;
        // These early returns leave the panel open with no boxes or swatches and skip the final
        // field updates.
        if (!allPieces.ContainsKey(type))
            return;

        allThings = allPieces[type];

        List<DAO.Cloth_item> pieces;
        if (!piecesMale.ContainsKey(type))
            return;

        if (!piecesFemale.ContainsKey(type))
            return;

        if (sex == 0)
        {
            pieces = piecesMale[type];

        }
        else
        {
            pieces = piecesFemale[type];

        }
        // Sorts the cached list in place, so the order persists. Items with
        // Is_in_character_creation set come first, then higher Season, then ascending Model,
        // Variation, Color and Title. Two creation items of season 2 with models 3 and 1 come out
        // as model 1, model 3, followed by any non-creation item.
        pieces.Sort((DAO.Cloth_item x, DAO.Cloth_item y) =>
        {
            int diff = y.Is_in_character_creation.CompareTo(x.Is_in_character_creation);
            if(diff == 0)
            {
                diff = y.Season.CompareTo(x.Season);
            }
            if (diff == 0)
            {
                diff = x.Model.CompareTo(y.Model);

            }
            else
            {
                return diff;
            }

            if (diff == 0)
            {
                diff = x.Variation.CompareTo(y.Variation);
            }
            else
            {
                return diff;
            }
            if (diff == 0)
            {
                diff = x.Color.CompareTo(y.Color);
            }
            else
            {
                return diff;
            }

            if (diff == 0)
            {
                diff = x.Title.CompareTo(y.Title);
            }
            else
            {
                return diff;
            }

            return diff;
        });

        for (int i = 0; i < pieces.Count; i++)
        {
            DAO.Cloth_item iItemNC = pieces[i];
            UICCEditorBox box = this.GetAvailableBox();
            
            // Every item in the per-sex list must also exist in allPieces, because the Find result
            // is dereferenced.
            string iconname = allThings.Find(p => { return p.Id == iItemNC.Id; }).Store_icon_path;
            string path = ("Store/Cloth/" + iconname);
            // Eye and mouth icons share face icon names, so the type name is substituted into the
            // path.
            if (type == CustomizerDAO.ClothType.eyes)
            {
                path = path.Replace("face", "eyes");
            }
            else if (type == CustomizerDAO.ClothType.mouth)
            {
                path = path.Replace("face", "mouth");
            }

            // When the equipped item's Model is 0, the colour is reset to 0 for beard, glasses and
            // male hair; this check repeats once per box with the same outcome.
            if (ClothDAO.dClothItems[type].Find(c => { return c.Id == cc.avatar.GetPiece(type).Id_cloth; }).Model == 0)
            {
                if (type == CustomizerDAO.ClothType.beard || type == CustomizerDAO.ClothType.glasses || (type == CustomizerDAO.ClothType.hair && cc.avatar.sex == AvatarData.ESex.Male))
                {
                    cc.avatar.SetColor(type, 0);
                }
            }

            // Pooled boxes keep their previous images, so both layers are switched off before
            // deciding again.
            box.imageBG.enabled = false;
            box.imageTop.enabled = false;
            if (type == CustomizerDAO.ClothType.hair || type == CustomizerDAO.ClothType.beard)
            {

                // Real hair and beard icons get a head background, and b_rock icons also get an
                // extra top layer.
                if (!string.IsNullOrEmpty(iconname) && iconname != "store_")
                {
                    box.imageBG.enabled = true;
                    box.imageBG.sprite = AssetsLoader.Instance.GetImage("Store/Cloth/store_head_00").sprite;

                    box.imageTop.enabled = false;

                    if (iconname.Contains("b_rock"))
                    {
                        box.imageTop.enabled = true;
                        box.imageTop.sprite = AssetsLoader.Instance.GetImage("Store/Cloth/store_hairCC_b_rock_01").sprite;
                    }
                }
            }

            // Hair and beard items that have colour variants for this model and variation are
            // tinted with a fixed hex colour; all other items stay white.
            box.image.color = Color.white;
            if (type == CustomizerDAO.ClothType.hair || type == CustomizerDAO.ClothType.beard)
            {
                DAO.Cloth_item[] items = CustomizerDAO.GetColorsCloth(type, (AvatarData.ESex)sex, (int)iItemNC.Model, (int)iItemNC.Variation);
                if (items.Length > 0)
                {
                    box.image.color = CustomizerDAO.hexToColor("A65306");
                }
            }

            // An empty icon name or "store_" stands for the no-piece option, which gets a per-type
            // placeholder image; other types keep the path built above.
            if (iconname == string.Empty || iconname == "store_")
            {
                if (type == CustomizerDAO.ClothType.hair)
                {
                    path = "Store/Cloth/store_head_00";
                }
                else if (type == CustomizerDAO.ClothType.beard)
                {
                    path = "Store/Cloth/store_beard_m_00_empty";
                }
                else if (type == CustomizerDAO.ClothType.glasses)
                {
                    path = "Store/Cloth/store_comple_gafas_b_00_empty";
                }
                else if (type == CustomizerDAO.ClothType.hat)
                {
                    path = "Store/Cloth/store_hat_b_00_empty";
                }
                else if (type == CustomizerDAO.ClothType.neck)
                {
                    path = "Store/Cloth/store_neck_b_00_empty";
                }
            }


            box.image.sprite = AssetsLoader.Instance.GetImage(path).sprite;
            // On click, the clicked model is looked up in the colour currently worn, so the colour
            // carries over between models. If no such item exists, the clicked item is used. The
            // result replaces the pending entry, is equipped, and after Apply the highlights and
            // swatches are rebuilt.
            box.Fill(iItemNC, data =>
            {

                DAO.Avatar_piece current_piece = (cc.avatar.pieces as List<DAO.Avatar_piece>).Find(p => { return p.Enum_type == (int)type; });

                DAO.Cloth_item theItem_selected = (DAO.Cloth_item)data;
                DAO.Cloth_item color_to_set = (DAO.Cloth_item)ClothDAO.dClothItems[type].Find(c => { return c.Id == current_piece.Id_cloth; });
                data = (DAO.Cloth_item)ClothDAO.dClothItems[type].Find(c => { return c.Sex == theItem_selected.Sex && c.Model == theItem_selected.Model && c.Variation == theItem_selected.Variation && c.Color == color_to_set.Color; });
                // The cached list entry is swapped for the coloured variant, so the box data
                // matches what was equipped.
                int index = pieces.IndexOf(pieces.Find(item => { return item.Id == iItemNC.Id; }));
                if (data != null && index >= 0)
                {
                    pieces[index] = (DAO.Cloth_item)data;
                }

                if (data == null)
                {
                    data = theItem_selected;
                }


                if (toEquip == null)
                    toEquip = new Dictionary<CustomizerDAO.ClothType, DAO.Cloth_item>();
                // Removing before Add avoids the duplicate-key exception, so this acts as an
                // overwrite.
                if (toEquip.ContainsKey(type))
                    toEquip.Remove(type);
                toEquip.Add(type, (DAO.Cloth_item)data);
                EquipSelected();

                cc.Apply(() =>
                {
                    triggerClothanimWhenPossible = true;
                    typeToTrigger = type;

                    // The gamepad selection is saved before the rebuild and restored afterwards,
                    // so focus does not move.
                    Selectable previousSelectedButton = GamepadGUIController.instance.GetSelectedItem();

                    EmptySelected();
                    EmptyColor();
                    fillColors(type, sex, current_piece);

                    // box is declared inside the loop, so each handler highlights its own box.
                    box.selected.SetActive(true);
                    GamepadGUIController.instance.SetFirstItem(previousSelectedButton);
                });
            }, null);

            // Leaving a box re-applies the pending choices, which undoes the hover preview.
            box.SetPointerExit(data =>
            {
                EquipSelected();
            });

            // Hover uses the same colour matching as click but only calls SetPieceDirect, without
            // touching toEquip, so pointer-exit can revert it. Nothing happens when the hovered
            // item is already equipped. current_piece_equipped is shared by every hover handler
            // from this Fill call.
            box.SetPointerEnter(data =>
            {

                current_piece_equipped = (cc.avatar.pieces as List<DAO.Avatar_piece>).Find(p => { return p.Enum_type == (int)type; });

                DAO.Cloth_item theItem_selected = (DAO.Cloth_item)data;
                DAO.Cloth_item color_to_set = (DAO.Cloth_item)ClothDAO.dClothItems[type].Find(c => { return c.Id == current_piece_equipped.Id_cloth; });
                data = (DAO.Cloth_item)ClothDAO.dClothItems[type].Find(c => { return c.Sex == theItem_selected.Sex && c.Model == theItem_selected.Model && c.Variation == theItem_selected.Variation && c.Color == color_to_set.Color; });

                if (iItemNC.Id != current_piece_equipped.Id_cloth)
                {
                    int index = pieces.IndexOf(pieces.Find(item => { return item.Id == iItemNC.Id; }));
                    if (index >= 0)
                    {
                        if (data != null)
                        {
                            pieces[index] = (DAO.Cloth_item)data;
                            // iItemNC is per iteration, so this box's later click and hover use
                            // the coloured variant.
                            iItemNC = pieces[index];
                        }
                    }
                    if (data == null)
                    {
                        data = theItem_selected;
                    }
                    cc.avatar.SetPieceDirect(type, (int)((DAO.Cloth_item)data).Id);

                    cc.Apply(() =>
                    {
                        triggerClothanimWhenPossible = true;
                        typeToTrigger = type;
                    });
                }
            });

            // Pooled boxes may still carry the interactable and highlight state from their
            // previous use, so both are reset.
            if (box.button != null)
                box.button.interactable = true;

            if (box.selected != null)
            {
                box.selected.SetActive(false);
            }

            // Items not flagged for character creation are locked, cannot be clicked, and are
            // shown highlighted.
            if (iItemNC.Is_in_character_creation == 1)
            {
                box.SetLock(false);

                if (box.button != null)
                    box.button.interactable = true;

                if (box.selected != null)
                {
                    box.selected.SetActive(false);
                }
            }
            else
            {
                box.SetLock(true);
                if (box.button != null)
                    box.button.interactable = false;

                if (box.selected != null)
                {
                    box.selected.SetActive(true);
                }
            }


            // The equipped item is highlighted and cannot be clicked again.
            if (iItemNC.Id == current_piece_equipped.Id_cloth)
            {
                if (box.button != null)
                    box.button.interactable = false;


                if (box.selected != null)
                {
                    box.selected.SetActive(true);
                }
            }
        }

        // Empty has already hidden the sex panel at this point, so GetBoxColor parents the
        // swatches under trContentColor.
        EmptyColor();

        fillColors(type, sex, current_piece_equipped);

        currentwindowType = type;
        lasttype = type;
    }

    /// <summary>
    /// Eyes get no swatches. For other types, the swatches come from the equipped item's own type,
    /// model and variation, and the one matching its Id is marked selected.
    /// </summary>
    public void fillColors(CustomizerDAO.ClothType type, int sex, DAO.Avatar_piece current_piece_equipped)
    {
        if (type != CustomizerDAO.ClothType.eyes)
        {

            DAO.Cloth_item equippedItem = ClothDAO.dClothItems[type].Find(c => { return c.Id == current_piece_equipped.Id_cloth; });

            Color[] colors = CustomizerDAO.GetColors((CustomizerDAO.ClothType)equippedItem.Type, (AvatarData.ESex)sex, (int)equippedItem.Model, (int)equippedItem.Variation);
            DAO.Cloth_item[] items = CustomizerDAO.GetColorsCloth((CustomizerDAO.ClothType)equippedItem.Type, (AvatarData.ESex)sex, (int)equippedItem.Model, (int)equippedItem.Variation);
            if (colors != null && colors.Length > 0)
            {
                goColors.SetActive(true);

                for (int i = 0; i < colors.Length; i++)
                {
                    UICCColorBox box = this.GetBoxColor();
                    Color c = colors[i];
                    // items is indexed in parallel with colors, so both arrays must have the same
                    // length.
                    bool isSelected = items[i].Id == current_piece_equipped.Id_cloth;
                    c.a = 1;
                    // A swatch click first re-applies the pending choices to undo any preview. It
                    // then puts the chosen coloured item into the cached list in place of the same
                    // model and variation, sets the colour on the avatar, and records the item in
                    // toEquip after Apply.
                    box.Fill(isSelected, c, items[i], dataObj =>
                    {
                        EquipSelected();
                        current_piece_equipped = (cc.avatar.pieces as List<DAO.Avatar_piece>).Find(p => { return p.Enum_type == (int)CustomizerDAO.ClothType.skin; });
                        int color = (int)((DAO.Cloth_item)dataObj).Color;
                        DAO.Cloth_item cData = ((DAO.Cloth_item)dataObj);

                        List<DAO.Cloth_item> myPieces;
                        if (cc.avatar.sex == AvatarData.ESex.Male)
                        {
                            myPieces = piecesMale[(CustomizerDAO.ClothType)cData.Type];
                        }
                        else
                        {
                            myPieces = piecesFemale[(CustomizerDAO.ClothType)cData.Type];
                        }
                        // Remove followed by Add moves the entry to the end of the list; the next
                        // Fill sort restores the order.
                        DAO.Cloth_item pieceEquipped = myPieces.Find(cl => { return cl.Sex == cData.Sex && cl.Type == cData.Type && cl.Model == cData.Model && cl.Variation == cData.Variation; });
                        if (pieceEquipped != null)
                        {
                            myPieces.Remove(pieceEquipped);
                            myPieces.Add(cData);
                        }

                        cc.avatar.SetColor(type, color);
                        cc.Apply(() =>
                        {

                            if (toEquip != null)
                            {
                                if (toEquip.ContainsKey(type))
                                    toEquip.Remove(type);
                                toEquip.Add(type, (DAO.Cloth_item)cData);
                            }
                            else
                            {
                                toEquip = new Dictionary<CustomizerDAO.ClothType, DAO.Cloth_item>();
                                toEquip.Add(type, (DAO.Cloth_item)cData);
                            }
                        });
                    });

                    instances_color.Add(box);
                }
            }
        }
    }

    /// <summary>
    /// Always instantiates a new swatch. Its parent depends on whether the sex panel is active, so
    /// callers must set that panel's state first.
    /// </summary>
    UICCColorBox GetBoxColor()
    {
        GameObject go = Instantiate(originalColorBox);
        if (!goPanelSex.activeSelf)
            go.transform.SetParent(trContentColor);
        else
            go.transform.SetParent(trSexContentColor);
        // The transform is reset after SetParent so the clone sits at the layout origin with unit
        // scale.
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        return go.GetComponent<UICCColorBox>();
    }

    /// <summary>
    /// Creates editor boxes for the pool in Awake, and extra ones when the pool is exhausted.
    /// </summary>
    UICCEditorBox GetNewBox()
    {
        GameObject go = Instantiate(originalEditorBox);
        go.transform.SetParent(trContent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);
        return go.GetComponent<UICCEditorBox>();
    }


	/// <summary>
	/// The flag is cleared before the check, so if any animator is already playing a change state,
	/// the request is dropped rather than retried. Only torso, legs, shoes and hair have triggers.
	/// </summary>
	void Update () 
    {
    if (triggerClothanimWhenPossible && cc.customizer.animatorsBasic.Count > 0)
        {
            triggerClothanimWhenPossible = false;

            bool canTrigger = true;
            // Only state layer 0 of each animator is inspected.
            Animator[] animators = cc.customizer.animatorsBasic.ToArray();
            for (int i = 0; i < animators.Length; i++)
            {
                AnimatorStateInfo anim = animators[i].GetCurrentAnimatorStateInfo(0);
                if (anim.shortNameHash == Animator.StringToHash("anim_changeLegs") ||
                    anim.shortNameHash == Animator.StringToHash("anim_changeShoes") ||
                    anim.shortNameHash == Animator.StringToHash("anim_changeTorso") ||
                    anim.shortNameHash == Animator.StringToHash("anim_changeHair"))
                {
                    canTrigger = false;        
                }
            }

            if (canTrigger)
            {
                if (typeToTrigger == CustomizerDAO.ClothType.torso)
                {
                    foreach (var item in animators)
                    {
                        item.SetTrigger("changed_torso");
                    }
                }
                else if (typeToTrigger == CustomizerDAO.ClothType.legs)
                {
                    foreach (var item in animators)
                    {
                        item.SetTrigger("changed_legs");
                    }
                }
                else if (typeToTrigger == CustomizerDAO.ClothType.shoes)
                {
                    foreach (var item in animators)
                    {
                        item.SetTrigger("changed_shoes");
                    }
                }
                else if (typeToTrigger == CustomizerDAO.ClothType.hair)
                {
                    foreach (var item in animators)
                    {
                        item.SetTrigger("changed_hair");
                    }
                }
            }
        }
	}

    /// <summary>
    /// Resets every category button to clickable and hides every selection marker.
    /// </summary>
    public void ActiveButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if(selectedButtonBoxes[i])
                selectedButtonBoxes[i].SetActive(false);
            
            if(buttons[i])
                buttons[i].interactable = true;
        }
    }

    /// <summary>
    /// Commits pending choices, then moves to the next category and wraps after the last: with 11
    /// buttons, index 10 becomes 11, resets to 0, and the sex panel opens.
    /// </summary>
    public void OnActiveNextButton()
    {
        EquipSelected();
        currentButton++;
        if (currentButton >= 0 && currentButton < buttons.Length)
        {
            OnActiveButton(currentButton);
        }
        else
        {
            currentButton = 0;
            OnActiveButton(currentButton);
        }
    }

    /// <summary>
    /// Maps an index to a category. Index 10 returns to the button row instead of opening
    /// accessories, and any value outside 0 to 10 only hides the two panels.
    /// </summary>
    public void OnActiveButton(int but)
    {
        goPanelOther.SetActive(false);
        goPanelSex.SetActive(false);

        switch (but)
        {
            case 0:
                {
                    OnButtonSex();
                    break;
                }
            case 1:
                {
                    OnButtonHair();
                    break;
                }
            case 2:
                {
                    OnButtonEyes();
                    break;
                }
            case 3:
                {
                    OnButtonMouth();
                    break;
                }
            case 4:
                {
                    OnButtonBeard();
                    break;
                }
            case 5:
                {
                    OnButtonHat();
                    break;
                }
            case 6:
                {
                    OnButtonTorso();
                    break;
                }
            case 7:
                {
                    OnButtonLegs();
                    break;
                }
            case 8:
                {
                    OnButtonShoes();
                    break;
                }
            case 9:
                {
                    OnButtonGlasses();
                    break;
                }
            // Hides both swatch rows, re-enables all buttons, and hands gamepad focus to
            // buttons[10].
            case 10:
                {
                    goColors.SetActive(false);
                    goSexColors.SetActive(false);

                    if (previousButton != null)
                        previousButton.SetActive(false);
                    ActiveButtons();

                    if (GamepadGUIController.instance != null)
                    {
                        GamepadGUIController.instance.SetFirstItem(buttons[10]);
                        GamepadGUIController.instance.ResetPanel();
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Every OnButton method follows the same order: show previousButton, record the index, reset
    /// all buttons, then disable and mark this one (OnMenuNavigation depends on the disabled
    /// button) before filling the panel.
    /// </summary>
    public void OnButtonSex()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 0;
        ActiveButtons();
        buttons[0].interactable = false;
        selectedButtonBoxes[0].SetActive(true);
        FillSex();
    }

    public void OnButtonHair()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 1;
        ActiveButtons();
        buttons[1].interactable = false;
        selectedButtonBoxes[1].SetActive(true);
        Fill(CustomizerDAO.ClothType.hair,(int)cc.avatar.sex);
    }

    public void OnButtonEyes()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 2;
        ActiveButtons();
        buttons[2].interactable = false;
        selectedButtonBoxes[2].SetActive(true);
        Fill(CustomizerDAO.ClothType.eyes, (int)cc.avatar.sex);
    }

    public void OnButtonMouth()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 3;
        ActiveButtons();
        buttons[3].interactable = false;
        selectedButtonBoxes[3].SetActive(true);
        Fill(CustomizerDAO.ClothType.mouth, (int)cc.avatar.sex);
    }

    public void OnButtonBeard()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 4;
        ActiveButtons();
        buttons[4].interactable = false;
        selectedButtonBoxes[4].SetActive(true);
        Fill(CustomizerDAO.ClothType.beard, (int)cc.avatar.sex);
    }

    public void OnButtonHat()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 5;
        ActiveButtons();
        buttons[5].interactable = false;
        selectedButtonBoxes[5].SetActive(true);
        Fill(CustomizerDAO.ClothType.hat, (int)cc.avatar.sex);
    }

    public void OnButtonTorso()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 6;
        ActiveButtons();
        buttons[6].interactable = false;
        selectedButtonBoxes[6].SetActive(true);
        Fill(CustomizerDAO.ClothType.torso, (int)cc.avatar.sex);
    }

    public void OnButtonLegs()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 7;
        ActiveButtons();
        buttons[7].interactable = false;
        selectedButtonBoxes[7].SetActive(true);
        Fill(CustomizerDAO.ClothType.legs, (int)cc.avatar.sex);
    }

    public void OnButtonShoes()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 8;
        ActiveButtons();
        buttons[8].interactable = false;
        selectedButtonBoxes[8].SetActive(true);
        Fill(CustomizerDAO.ClothType.shoes, (int)cc.avatar.sex);
    }

    public void OnButtonGlasses()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 9;
        ActiveButtons();
        buttons[9].interactable = false;
        selectedButtonBoxes[9].SetActive(true);
        Fill(CustomizerDAO.ClothType.glasses, (int)cc.avatar.sex);
    }

    /// <summary>
    /// Uses index 10 with the neck type. Fill has no title case for neck, so the previous title
    /// stays on screen.
    /// </summary>
    public void OnButtonAccessories()
    {
        if (previousButton != null)
            previousButton.SetActive(true);

        currentButton = 10;
        ActiveButtons();
        buttons[10].interactable = false;
        selectedButtonBoxes[10].SetActive(true);
        Fill(CustomizerDAO.ClothType.neck, (int)cc.avatar.sex);
    }

    /// <summary>
    /// Each channel becomes uppercase hex padded to two digits. (255, 8, 0, 255) gives "FF0800", or
    /// "#FF0800FF" with alpha; the leading "#" is added only in the alpha form.
    /// </summary>
    private string HexString(Color32 aColor, bool includeAlpha = false)
    {
        string r = System.Convert.ToString(aColor.r, 16).ToUpper();
        string g = System.Convert.ToString(aColor.g, 16).ToUpper();
        string b = System.Convert.ToString(aColor.b, 16).ToUpper();
        string a = System.Convert.ToString(aColor.a, 16).ToUpper();

        while (r.Length < 2) { r = "0" + r; }
        while (g.Length < 2) { g = "0" + g; }
        while (b.Length < 2) { b = "0" + b; }
        while (a.Length < 2) { a = "0" + a; }

        if (includeAlpha)
        {
            return "#" + r + g + b + a;
        }

        return r + g + b;
    }
}
