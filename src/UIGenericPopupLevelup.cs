/*
 * Fills a level-up popup with up to eight reward slots from the popup data and plays its reveal
 * animation. Show first displays the previous level, sets up each slot by whether it has a sprite
 * or an icon type, hides unused slots and opens the popup. After 0.05 seconds, LevelUp shows the
 * new level and pushes one flag per slot to the animator bools caja1 to caja8. The cancel input is
 * subscribed in In and removed in OnDisable, and Out deactivates the object, which brings about
 * that removal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class UIGenericPopupLevelup : UIGenericPopup {

    public Animator animator;
    public Transform content;
    public Text level;
    public List<GameObject> list;
    public List<Sprite> listSprites;
    public Sprite[] spriteTiendas;
    private int lvl;
    /// <summary>
    /// One flag per slot, sized for eight slots and fed to caja1..caja8; Show resets them all to
    /// true and clears a slot's flag when it has no icon or its type is Bombillas, Cartas, Clips,
    /// Talent or Skill.
    /// </summary>
    private bool[] boolsAnims = new bool[] { true, true, true, true, true, true, true, true };

    void OnDisable()
    {
        InputEventManager.OnCancel -= ButtonClose;
    }
    public void Show(UIGenericPopup.Data _data)
    {
        // lvl keeps the new level for LevelUp while the label starts one lower; with level 5 the
        // label shows 4 until LevelUp swaps in 5.
        lvl = _data.level;
        level.text = (_data.level - 1).ToString();
        for (int i = 0; i <= 7; i++)
            boolsAnims[i] = true;

        int num_items = 0;
        // Items fill list in order, so the n-th item uses the n-th slot object.
        foreach (UIGenericPopup.Data.DataLevelUpItem _item in _data.datalevelupItems)
        {
            GameObject obj = list[num_items];
            UILevelUpItem item = obj.GetComponent<UILevelUpItem>();
            // No sprite and no icon type: a text-only slot showing sUp, with both images and the
            // counter hidden.
            if (_item.sprite == null && _item.iconType == Data.DataLevelUpItem.IconTypes.None)
            {
                boolsAnims[num_items] = false;
                item.image.enabled = false;
                item.imageTienda.enabled = false;
                item.textNum.transform.parent.gameObject.SetActive(false);
                item.textup.text = _item.sUp;
            }
            else if (_item.iconType == Data.DataLevelUpItem.IconTypes.None)
            {
                boolsAnims[num_items] = false;
                item.image.enabled = true;
                item.imageTienda.enabled = true;
                item.textNum.transform.parent.gameObject.SetActive(false);
                item.image.sprite = _item.sprite;
                item.textup.text = string.Empty;
            }
            else
            {
                // These five types start with the badge off and no slot animation; Talent,
                // Bombillas, Cartas and Skill re-enable the badge in the chain below, so only
                // Clips ends without one.
                if (_item.iconType == Data.DataLevelUpItem.IconTypes.Bombillas || _item.iconType == Data.DataLevelUpItem.IconTypes.Cartas || _item.iconType == Data.DataLevelUpItem.IconTypes.Clips || _item.iconType == Data.DataLevelUpItem.IconTypes.Talent || _item.iconType == Data.DataLevelUpItem.IconTypes.Skill)
                {
                    item.imageTienda.enabled = false;
                    boolsAnims[num_items] = false;
                }

                item.image.enabled = true;
                // spriteTiendas is indexed by a fixed position per type: 0 Decoracion, 1 Comida, 2
                // Ropa, 3 Ordenadores, 4 Instruments, 5 Talent, 6 Bombillas, 7 Cartas, 8 Skill.
                if (_item.iconType == Data.DataLevelUpItem.IconTypes.Decoracion)
                {
                    item.imageTienda.sprite = spriteTiendas[0];
                    item.imageTienda.enabled = true;
                }
                else if (_item.iconType == Data.DataLevelUpItem.IconTypes.Comida)
                {
                    item.imageTienda.sprite = spriteTiendas[1];
                    item.imageTienda.enabled = true;
                }
                else if (_item.iconType == Data.DataLevelUpItem.IconTypes.Ropa)
                {
                    item.imageTienda.sprite = spriteTiendas[2];
                    item.imageTienda.enabled = true;
                }
                else if (_item.iconType == Data.DataLevelUpItem.IconTypes.Ordenadores)
                {
                    item.imageTienda.sprite = spriteTiendas[3];
                    item.imageTienda.enabled = true;
                } 
                else if (_item.iconType == Data.DataLevelUpItem.IconTypes.Instruments)
                {
                    item.imageTienda.sprite = spriteTiendas[4];
                    item.imageTienda.enabled = true;
                } 
                else if(_item.iconType == Data.DataLevelUpItem.IconTypes.Talent)
                {
                    item.imageTienda.sprite = spriteTiendas[5];
                    item.imageTienda.enabled = true;
                }
                else if(_item.iconType == Data.DataLevelUpItem.IconTypes.Bombillas)
                {
                    item.imageTienda.sprite = spriteTiendas[6];
                    item.imageTienda.enabled = true;
                }
                else if (_item.iconType == Data.DataLevelUpItem.IconTypes.Cartas)
                {
                    item.imageTienda.sprite = spriteTiendas[7];
                    item.imageTienda.enabled = true;
                }
                else if(_item.iconType == Data.DataLevelUpItem.IconTypes.Skill)
                {
                    item.imageTienda.sprite = spriteTiendas[8];
                    item.imageTienda.enabled = true;
                }

                // The main icon is chosen by the enum's integer value, so listSprites must follow
                // the IconTypes order.
                item.image.sprite = listSprites[(int)_item.iconType];
                item.textNum.transform.parent.gameObject.SetActive(true);
                item.textNum.text = _item.numItems.ToString();
                item.textup.text = "";
                if (_item.iconType == Data.DataLevelUpItem.IconTypes.Clips)
                {
                    item.textup.text = LocaleManager.getLiteral("_new_clips_title");
                }
                else if (_item.iconType == Data.DataLevelUpItem.IconTypes.Skill)
                {
                    // Skill shows a count of 1 whatever numItems holds.
                    item.textNum.text = "1";
                }
            }

            if (!string.IsNullOrEmpty(_item.extraText))
            {
                item.textExtra.text = _item.extraText;
            }
            else
            {
                item.textExtra.text = string.Empty;
            }
            obj.SetActive(true);
            num_items += 1;
        }

        // Slots past the item count are hidden so leftovers from an earlier Show don't appear.
        for (int i = num_items; i < list.Count; i++)
        {
            list[i].SetActive(false);
        }


        In(null, _data.callbackResult);
        // The short delay lets the popup open before LevelUp updates the label and animator; the
        // CancelInvoke in Out stops it if the popup closes first.
        Invoke("LevelUp", 0.05f);
        SoundManager.playSound("levelup");
    }

    /// <summary>
    /// Triggers endAnimationNow when slot numAnim is inactive; numAnim indexes list directly.
    /// </summary>
    public void CheckIfOut(int numAnim)
    {
        if (animator != null && list[numAnim].activeSelf==false)
        {
            animator.SetTrigger("endAnimationNow");
        }
    }

    public override void In(delegate_InFinished callback = null, delegate_Result _callbackResult = null)
    {
        base.In(callback, _callbackResult);
        InputEventManager.OnCancel += ButtonClose;

    }
    public void MakeInvisible()
    {
        Out();
		gameObject.SetActive(false);
    }
    public override void Out(delegate_OutFinished callback = null)
    {
        SoundManager.playSound("people_popup_exit");

        // Cancels the pending LevelUp call.
        CancelInvoke();

        base.Out(callback);
		gameObject.SetActive (false);
    }
    public void ButtonClose()
    {
        Out();
        // Closing through the button or the cancel input also makes player 0 celebrate, while
        // MakeInvisible closes without it.
        Game.instance.player[0].TriggerCelebrateLevel();
    }

    private void LevelUp()
    {
        level.text = lvl.ToString();
        // The LevelUp state only plays when the animator is ready and has that state on layer 0;
        // the slot bools are set either way.
        if (animator != null && animator.isInitialized && animator.HasState(0, Animator.StringToHash("LevelUp")))
            animator.Play("LevelUp", 0);

        if (animator != null)
        {
            // Slot i maps to bool caja(i+1), so slot 0 drives caja1.
            for (int i = 0; i < 8; i++)
                animator.SetBool("caja" + (i + 1), boolsAnims[i]);      
        }
    }

    void Initscroll()
    {
    }


    void Start()
    {
        Initscroll();

    }
}
