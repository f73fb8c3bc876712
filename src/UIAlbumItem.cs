/*
 * Configures one album tile for an item of a given kind: cloth, decoration, technology, cooking
 * utensil, gaming console or instrument. Each FillWith method copies the id, title, icon,
 * availability, ownership and unlock requirements from its DAO record, then calls FillData.
 * FillData draws the lock icon, icon tint and material, frame colour and unlock text from those
 * fields. Owned lists are loaded into static fields the first time they are needed and then shared
 * by every tile. Tiles filled later therefore see the owned state as it was at that first load,
 * until the fields are set back to null (or to -1 for cooking_desk_owned).
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class UIAlbumItem : MonoBehaviour
{
    public enum ItemType
    {
        Card,
        Cloth,
        Decoration,
        Tech,
        Console,
        Instruments,
        Utensils,
    }

    [Header("Item Params")]
    [HideInInspector]
    public long id;
    [HideInInspector]
    public string title;
    [HideInInspector]
    public Sprite icon;
    [HideInInspector]
    public bool isAvailable;
    [HideInInspector]
    public bool isOwned;
    [HideInInspector]
    public bool isEquiped;
    [HideInInspector]
    public long unlock_level;
    [HideInInspector]
    public long unlock_house;
    [HideInInspector]
    public long unlock_cooking_desk;
    [HideInInspector]
    public SeasonCustomizer.SeasonName season;
    [HideInInspector]
    public ItemType type;


    [Header("UI items")]
    public Text title_text;
    public Image icon_img;
    public Text unlock_text;
    public Image lock_img;
    public Color locked_tint;
    public Color normal_tint;
    public Material greyScale;
    public Image frame;
    public Color frame_locked_color;
    public Color frame_active_color;
    public Color frame_owned_color;

	public static DAO.Cloth_owneds cloths_owneds;
	public static DAO.Cloth_items cloths_equiped;
	public static DAO.Decoration_owneds dec_owneds;
	public static DAO.Technology_owneds tech_owneds;
	/// <summary>
	/// Desk level of the cooking desk; -1 means it has not been loaded yet, and FillWithUtensil
	/// loads it when the value is negative.
	/// </summary>
	public static long cooking_desk_owned = - 1;
	public static DAO.Cocina_utensilio_datas utensilios_owned;
	public static DAO.Gaming_platforms_owneds consoles_owned;
	/// <summary>
	/// Launch and retire days copied from the console record; FillData compares them with
	/// Engine.Get().current_day.
	/// </summary>
	private float unlock_console_min_date;
	private float unlock_console_max_date;
	public static DAO.Instrument_datas instruments_owned;
	/// <summary>
	/// Set when an instrument is locked by a missing talent, so FillData can show the talent
	/// message instead of a level message.
	/// </summary>
	private bool falta_talento;

    public void FillWithCloth(DAO.Cloth_item cloth)
    {
        this.id = cloth.Id;
        this.title = LocaleManager.getLiteral(cloth.Title);
        string path = "Store/Cloth/" + cloth.Store_icon_path;
        this.icon = AssetsLoader.Instance.GetImage(path).sprite;
        // The item needs both the required house and the required level; missing either one locks
        // it.
        this.isAvailable = cloth.Num_house <= Engine.Get().current_house && (cloth.Level <= Engine.Get().youtuber.GetLevel());

		if (cloths_owneds == null) {
			cloths_owneds = ClothDAO.GetOwned();
		}
        // A cloth with price 0 counts as owned even without an owned record.
        this.isOwned = (cloths_owneds.Find(c => c.Id_cloth == cloth.Id) != null || (cloth.Price == 0));
        if(this.isOwned)
        {
			// The equipped list is loaded only when an owned cloth is filled, copied into a new
			// Cloth_items from GetClothEquipped.
			if (cloths_equiped == null) {
				cloths_equiped = new DAO.Cloth_items();
				cloths_equiped.AddRange(ClothDAO.GetClothEquipped(Engine.Get().youtuber));
			}
            this.isEquiped = (cloths_equiped.Find(c => c.Id == cloth.Id) != null);
        }
        else
        {
            this.isEquiped = false;
        }
        this.unlock_level = cloth.Level;
        this.unlock_house = cloth.Num_house;
        this.type = ItemType.Cloth;
        this.season = (SeasonCustomizer.SeasonName)(int)cloth.Season;

        normal_tint = UnityEngine.Color.white;
        // A custom tint is used only when Color_hex has exactly six characters; otherwise the
        // owned icon stays white.
        if(!string.IsNullOrEmpty(cloth.Color_hex) && cloth.Color_hex.Length == 6)
        {
            normal_tint = CustomizerDAO.hexToColor(cloth.Color_hex);
        }

        this.FillData();
    }

    public void FillWithDecoration(DAO.Decoration_item dec)
    {
        this.id = dec.Id;
        this.title = DecorationDAO.GetItemName(dec);
        string path = dec.Image_path;
        this.icon = AssetsLoader.Instance.GetImage(path).sprite;
        this.isAvailable = dec.Num_house <= Engine.Get().current_house && (dec.Level <= Engine.Get().youtuber.GetLevel());
		if (dec_owneds == null) {
        	dec_owneds = DecorationDAO.GetOwned();
		}
        this.isOwned = (dec_owneds.Find(c => c.Id_decoration == dec.Id) != null);
        // For decorations, owned and equipped are the same; there is no separate equipped state.
        if(this.isOwned)
        {
            this.isEquiped = true;
        }
        else
        {
            this.isEquiped = false;
        }
        this.unlock_level = dec.Level;
        this.unlock_house = dec.Num_house;
        this.type = ItemType.Cloth;
        this.season = (SeasonCustomizer.SeasonName)(int)dec.Season;

        normal_tint = UnityEngine.Color.white;

        this.FillData();
    }

    public void FillWithTech(DAO.Technology_item tech)
    {
        this.id = tech.Id;
        this.title = TechnologyDAO.GetItemName(tech);
        string path = tech.Image_path;
        this.icon = AssetsLoader.Instance.GetImage(path).sprite;
        this.isAvailable = tech.Num_house <= Engine.Get().current_house && (tech.Level <= Engine.Get().youtuber.GetLevel());
		if (tech_owneds == null) {
        	tech_owneds = TechnologyDAO.GetAllOwneds();
		}
        // Ownership is matched on Id_technology, and any owned technology also counts as equipped.
        this.isOwned = (tech_owneds.Find(t => t.Id_technology == tech.Id) != null);
        if(this.isOwned)
        {
            this.isEquiped = true;
        }
        else
        {
            this.isEquiped = false;
        }
        this.unlock_level = tech.Level;
        this.unlock_house = tech.Num_house;
        this.type = ItemType.Decoration;
        this.season = SeasonCustomizer.SeasonName.None;

        normal_tint = UnityEngine.Color.white;

        this.FillData();
    }
    
	public void FillWithUtensil(DAO.Cocina_utensilio_data util) {
		this.id = util.Id;
		
		this.title = UtensilioDAO.GetUtensilioName(util.Id);
		this.icon = UtensilioDAO.GetUtensiliosImage(util);
		if(cooking_desk_owned < 0) {
			cooking_desk_owned = UtensilioDAO.GetDeskLevel();
		}
		// A Min_cooking_desk of 0 means no desk is needed; otherwise the owned desk level must be
		// at least that value. Example: a requirement of 2 with desk level 1 leaves the utensil
		// locked even when house and level pass.
		this.isAvailable = util.Min_house <= Engine.Get().current_house && util.Min_level <= Engine.Get().youtuber.GetLevel() && (util.Min_cooking_desk == 0 || util.Min_cooking_desk <= cooking_desk_owned);
		if (utensilios_owned == null) {
			utensilios_owned = UtensilioDAO.GetAllOwnedUtensilios();
		}
		this.isOwned = (utensilios_owned.Find(u => u.Id == util.Id) != null);
		if(this.isOwned) {
			this.isEquiped = true;
		} else {
			this.isEquiped = false;
		}
		this.unlock_level = util.Min_level;
		this.unlock_house = util.Min_house;
		this.unlock_cooking_desk = util.Min_cooking_desk;
		this.type = ItemType.Utensils;
		this.season = SeasonCustomizer.SeasonName.None;
		normal_tint = UnityEngine.Color.white;
		this.FillData();
	}

	public void FillWithConsole(DAO.Gaming_platform platf) {
		this.id = platf.Id;

		this.title = GamingGameLibraryDAO.getConsoleFullName(platf.Name);
		this.icon = GamingPlatformDAO.GetPlatformImage(platf);
		// Availability depends only on the launch day; the retire day affects only the text
		// FillData writes.
		this.isAvailable = Engine.Get().current_day >= platf.Launch_date;
		if(consoles_owned == null) {
			consoles_owned = GamingPlatformDAO.GetPlatformsOwned();
		}
		this.isOwned = (consoles_owned.Find(u => u.Id_platform == platf.Id) != null);
		if(this.isOwned) {
			this.isEquiped = true;
		} else {
			this.isEquiped = false;
		}
		// -1 makes FillData skip the house and level messages and fall through to the console date
		// checks.
		this.unlock_level = -1;
		this.unlock_house = -1;
		this.unlock_console_min_date = platf.Launch_date;
		this.unlock_console_max_date = platf.Retire_date;
		this.type = ItemType.Console;
		this.season = SeasonCustomizer.SeasonName.None;
		normal_tint = UnityEngine.Color.white;
		this.FillData();
	}

	public void FillWithInstrument(DAO.Instrument_data ins) {
		this.id = ins.Id;

		this.title = InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)ins.Id);
		this.icon = InstrumentDAO.GetInstrumentImage(ins);
		this.isAvailable = ins.Min_level <= Engine.Get().youtuber.GetLevel();
		this.falta_talento = false;
		// Each talent check can lock the instrument on its own: families 6 and 7 need the Classico
		// talent, and families 3 and 5 need Modernillo. Either one overrides a passing level
		// check.
		bool isTalentObtained_clasico = Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Classico);
		if(!isTalentObtained_clasico) {
			//nos falta talento :(
			if(ins.Instrument_family == 7 || ins.Instrument_family == 6) {
				this.isAvailable = false;
				this.falta_talento = true;
			}
		}
		isTalentObtained_clasico = Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Modernillo);
		if(!isTalentObtained_clasico) {
			if(ins.Instrument_family == 3 || ins.Instrument_family == 5) {
				this.isAvailable = false;
				this.falta_talento = true;
			}
		}
		
		// Ownership is matched on the instrument id, and owned instruments also count as equipped.
		if (instruments_owned == null) {
			instruments_owned = InstrumentDAO.GetAllOwnedInstruments();
		}
		this.isOwned = (instruments_owned.Find(u => u.Id == ins.Id) != null);
		if(this.isOwned) {
			this.isEquiped = true;
		} else {
			this.isEquiped = false;
		}
		this.unlock_level = ins.Min_level;
		this.unlock_house = -1;
		this.type = ItemType.Instruments;
		this.season = SeasonCustomizer.SeasonName.None;
		normal_tint = UnityEngine.Color.white;
		this.FillData();
	}

    void FillData()
    {
        this.title_text.text = this.title;
        this.icon_img.sprite = this.icon;

        if(!this.isAvailable)
        {
            this.lock_img.gameObject.SetActive(true);
            this.icon_img.color = locked_tint;
            this.icon_img.material = null;
            this.unlock_text.text = string.Empty;
            this.frame.color = frame_locked_color;
            if(this.unlock_house != -1 && this.unlock_house > Engine.Get().current_house)
            {
                this.unlock_text.text += LocaleManager.getLiteral("_unlocks_at_house", "house", LocaleManager.getLiteral("_title_casa_"+this.unlock_house));
            } else if(this.unlock_level != -1 && this.unlock_level > Engine.Get().youtuber.GetLevel()) {
                this.unlock_text.text += LocaleManager.getLiteral("_unlocks_at_level", "level", this.unlock_level.ToString());
			} else if(type == ItemType.Utensils) {
				// The desk message appears only when a desk is owned (level not 0) and its level
				// is below the requirement.
				if(cooking_desk_owned != 0 && cooking_desk_owned < unlock_cooking_desk) {
					unlock_text.text += LocaleManager.getLiteral("cook_requires_chef_desk", "desk_name", UtensilioDAO.GetUtensilioName(unlock_cooking_desk));
				}
			} else if(type == ItemType.Console) {
				if(unlock_console_min_date > Engine.Get().current_day) {
					unlock_text.text += LocaleManager.getLiteral("console_launches_day", "launch_date", LocaleManager.formatDate(unlock_console_min_date, "default", false));
				} else if(unlock_console_max_date < Engine.Get().current_day) {
					unlock_text.text += LocaleManager.getLiteral("console_retired");
				}
			} else if(type == ItemType.Instruments && falta_talento) {
				unlock_text.text += LocaleManager.getLiteral("_shop_instrument_need_talent");
			}
        } else {
            this.lock_img.gameObject.SetActive(false);
            // Owned items show their normal tint in full colour; available but unowned items use a
            // white tint with the greyScale material.
            if(this.isOwned)
            {
                this.frame.color = frame_owned_color;
                this.icon_img.color = normal_tint;
                this.icon_img.material = null;
            }
            else
            {
                this.frame.color = frame_active_color;
                this.icon_img.color = UnityEngine.Color.white;
                this.icon_img.material = greyScale;
                // A console that is available but not owned and already past its retire day gets
                // the retired note appended to its existing text.
                if(type == ItemType.Console && unlock_console_max_date < Engine.Get().current_day) {
                    unlock_text.text += " (" + LocaleManager.getLiteral("console_retired") + ")";
                }
            }
        }
    }
}
