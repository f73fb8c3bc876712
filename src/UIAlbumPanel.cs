/*
 * Builds and refreshes a collection album for the single item category held in `type`. Items are
 * grouped into sections: each section is cloned from the cardContainer template under
 * boxContainer, and each card is cloned from cardReference into its section. The first Fill call
 * creates every section and card and records the cards in cardsList. Later calls only look up
 * existing cards by id, refill them and recount, so no new objects are made. Fill rebuilds the
 * owned and total counters shown in textCounter and ends by applying the current filter, which
 * toggleChanged changes through updateVisibility.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#region UIAlbumPanel
public class UIAlbumPanel : MonoBehaviour {
	public GameObject cardReference;
	public GameObject cardContainer;
	public GameObject boxContainer;
	public UIAlbumItem.ItemType type;
	public Text textCounter;
	public List<UIAlbumItem> cardsList;
	public ToggleGroup toggleVisibility;

	/// <summary>
	/// Holds a Filter value as an int; it starts at ALL, so every card shows until a toggle picks
	/// another filter.
	/// </summary>
	private int currentfilter=(int)Filter.ALL;

	/// <summary>
	/// False until the first Fill finishes; decides whether the Fill* methods create new cards or
	/// refill the ones already in cardsList.
	/// </summary>
	private bool initialized=false;

	/// <summary>
	/// Both counters are reset at the start of each Fill and incremented once per card created or
	/// matched in that call.
	/// </summary>
	int total_items=0;
	int owned_items = 0;

	// Use this for initialization
	void Start () {
		
	}

	public void Fill()
	{
		total_items=0;
		owned_items=0;

		// Both templates stay inactive so they never show themselves; Instantiate copies that
		// inactive state, which is why every clone is activated explicitly below.
		cardReference.SetActive(false);
		cardContainer.SetActive(false);

		// The list is only created on the first call, because later calls need the existing cards
		// to match against by id.
		if(!initialized)
			cardsList=new List<UIAlbumItem>();

		// Four categories run an Engine check after filling; Tech and Console fill without one.
		if(type==UIAlbumItem.ItemType.Cloth)
		{
			FillCloth();
			Engine.Get().checkLogroFullRopa();
		}
		else if(type==UIAlbumItem.ItemType.Decoration)
		{
			FillDecoration();
			Engine.Get().checkLogroFullDeco();
		}
		else if(type==UIAlbumItem.ItemType.Tech)
			FillTechnology();
		else if(type==UIAlbumItem.ItemType.Utensils)
		{
			FillUtensils();
			Engine.Get().checkLogroFullUtensilios();
		}
		else if(type==UIAlbumItem.ItemType.Console)
			FillConsoles();
		else if(type==UIAlbumItem.ItemType.Instruments)
		{
			FillInstruments();
			Engine.Get().checkLogroFullInstrumentos();
		}

		// Unity rich text shrinks the part after the owned count; with 3 of 10 owned the label is
		// 3<size=80>/10</size>.
		textCounter.text=owned_items+"<size=80>/"+total_items+"</size>";

		// Runs after filling because first-time cards were all activated; this hides the ones the
		// current filter excludes.
		updateVisibility();

		// Set only at the end, so the Fill* method run in this call still sees the first-run
		// state.
		initialized=true;
	}

	private UIAlbumSection CreateNewSection()
	{
		// Clones the section template and attaches it to boxContainer; passing false keeps the
		// clone's local layout values instead of its world position.
		GameObject auxgo=Instantiate(cardContainer) as GameObject;
		auxgo.transform.SetParent(boxContainer.transform,false);

		UIAlbumSection albSec=auxgo.GetComponent<UIAlbumSection>();

		return albSec;
	}

	private UIAlbumItem CreateNewItem(UIAlbumSection sec)
	{
		GameObject auxgo=Instantiate(cardReference) as GameObject;
		auxgo.transform.SetParent(sec.transform,false);

		UIAlbumItem albItem=auxgo.GetComponent<UIAlbumItem>();

		return albItem;
	}

	private void FillCloth()
	{
		//All clothes that can be seen are groupped by category!
		UIAlbumItem.cloths_equiped=null;
		UIAlbumItem.cloths_owneds=null;

		CustomizerDAO.ClothType[] all_values = (CustomizerDAO.ClothType[])EnumUtil.GetValues<CustomizerDAO.ClothType>();
		foreach (CustomizerDAO.ClothType ct in all_values)
		{
			// Face and body parts, plus headset, head and piercing, get no section; any other
			// cloth type that has items gets one.
			if(ct==CustomizerDAO.ClothType.beard || ct==CustomizerDAO.ClothType.eyebrows || ct==CustomizerDAO.ClothType.eyes || ct==CustomizerDAO.ClothType.hair || ct==CustomizerDAO.ClothType.mouth || ct==CustomizerDAO.ClothType.skin
				|| ct==CustomizerDAO.ClothType.headset || ct ==CustomizerDAO.ClothType.head|| ct==CustomizerDAO.ClothType.piercing)
				continue;
			
			List<DAO.Cloth_item> clothes=ClothDAO.GetCloth(ct);

			if(clothes.Count>0)
			{
				if(!initialized)
				{
					UIAlbumSection albSec=CreateNewSection();
					if(albSec!=null)
						albSec.FillCloth(ct);

					foreach(DAO.Cloth_item card in clothes)
					{
						// Only items matching the avatar's sex and having a store icon become
						// cards, so total_items counts those items and not the whole list.
						if(card.Sex==(long)Engine.Get().youtuber.avatar.sex && !string.IsNullOrEmpty(card.Store_icon_path))
						{
							UIAlbumItem albItem=CreateNewItem(albSec);

							if(albItem!=null)
							{
								albItem.FillWithCloth(card);
								albItem.gameObject.SetActive(true);
								cardsList.Add(albItem);
								total_items++;
								if(albItem.isOwned)
									owned_items++;
							}
								
						}
					}
					albSec.gameObject.SetActive(true); 
				}
				else
				{
					foreach(DAO.Cloth_item card in clothes)
					{
						// The refill matches by id among cards made on the first call; items that
						// got no card then are skipped and not counted.
						UIAlbumItem auxAlbItem=cardsList.Find((UIAlbumItem c) => { return c.id == card.Id; });
						if(auxAlbItem!=null)
						{
							auxAlbItem.FillWithCloth(card);
							total_items++;
							if(auxAlbItem.isOwned)
								owned_items++;
						}
					}
				}
			}
		}
	}

	private void FillDecoration()
	{
		//All items from the houses are grouped by house
		UIAlbumItem.dec_owneds=null;

		// Only the number of house names is used; houses are fetched by index i, from 0 up to that
		// count minus one.
		List<HouseData.names> all_houses=EnumUtil.GetValueList<HouseData.names>();

		for (int i=0;i<all_houses.Count;++i)
		{
			DAO.Decoration_items decoration_items=DecorationDAO.GetOnlyItemsFromHouse(i);

			if(decoration_items.Count>0)
			{
				if(!initialized)
				{
					UIAlbumSection albSec=CreateNewSection();

					if(albSec!=null)
						albSec.FillHouse(i);

					foreach(DAO.Decoration_item dec in decoration_items)
					{
						UIAlbumItem albItem=CreateNewItem(albSec);

						if(albItem!=null)
						{
							albItem.FillWithDecoration(dec);
							albItem.gameObject.SetActive(true);
							cardsList.Add(albItem);
							total_items++;
							if(albItem.isOwned)
								owned_items++;
						}
					}
					albSec.gameObject.SetActive(true); 
				}
				else
				{
					foreach(DAO.Decoration_item dec in decoration_items)
					{
						UIAlbumItem auxAlbItem=cardsList.Find((UIAlbumItem c) => { return c.id == dec.Id; });
						if(auxAlbItem!=null)
						{
							auxAlbItem.FillWithDecoration(dec);
							total_items++;
							if(auxAlbItem.isOwned)
								owned_items++;
						}
					}
				}
			}
		}
	}

	private void FillTechnology()
	{
		//Items groupped by level
		UIAlbumItem.tech_owneds=null;

		// Nine levels, 0 through 8. Unlike clothes and houses, a section is made for every level
		// even when it has no items, and its title shows level+1.
		for (int i=0;i<=8;++i) {
			DAO.Technology_items techs=TechnologyDAO.GetItemsByModelLevel(i);

			if(!initialized)
			{
				UIAlbumSection albSec=CreateNewSection();

				if(albSec!=null)
					albSec.FillTechLevel(i);
				foreach(DAO.Technology_item tech in techs)
				{
					UIAlbumItem albItem=CreateNewItem(albSec);

					if(albItem!=null)
					{
						albItem.FillWithTech(tech);
						albItem.gameObject.SetActive(true);
						cardsList.Add(albItem);
						total_items++;
						if(albItem.isOwned)
							owned_items++;
					}
				}
				albSec.gameObject.SetActive(true); 
			}
			else
			{
				foreach(DAO.Technology_item tech in techs)
				{
					UIAlbumItem auxAlbItem=cardsList.Find((UIAlbumItem c) => { return c.id == tech.Id; });
					if(auxAlbItem!=null)
					{
						auxAlbItem.FillWithTech(tech);
						total_items++;
						if(auxAlbItem.isOwned)
							owned_items++;
					}
				}
			}
		}
	}

	private void FillUtensils()
	{
		//Items grouped by "IDs in game" interval
		UIAlbumItem.cooking_desk_owned=-1;
		UIAlbumItem.utensilios_owned=null;

		UtensilioDAO.UtensilioUso[] family_array = (UtensilioDAO.UtensilioUso[])EnumUtil.GetValues<UtensilioDAO.UtensilioUso>();

		foreach(UtensilioDAO.UtensilioUso uso_familia in family_array)
		{
			// NONE gets no section; any other family with utensils gets one, titled by
			// FillUtensilioFamily.
			if(uso_familia==UtensilioDAO.UtensilioUso.NONE)
				continue;
			
			List<DAO.Cocina_utensilio_data> utensils=UtensilioDAO.GetUtensiliosByTipoUso(uso_familia);

			if(utensils.Count>0)
			{
				if(!initialized)
				{
					UIAlbumSection albSec=CreateNewSection();

					if(albSec!=null)
						albSec.FillUtensilioFamily(uso_familia);
					
					foreach(DAO.Cocina_utensilio_data item in utensils)
					{
						UIAlbumItem albItem=CreateNewItem(albSec);

						if(albItem!=null)
						{
							albItem.FillWithUtensil(item);
							albItem.gameObject.SetActive(true);
							cardsList.Add(albItem);
							total_items++;
							if(albItem.isOwned)
								owned_items++;
						}
					}
					albSec.gameObject.SetActive(true); 
				}
				else
				{
					foreach(DAO.Cocina_utensilio_data util in utensils)
					{
						UIAlbumItem auxAlbItem=cardsList.Find((UIAlbumItem c) => { return c.id == util.Id; });
						if(auxAlbItem!=null)
						{
							auxAlbItem.FillWithUtensil(util);
							total_items++;
							if(auxAlbItem.isOwned)
								owned_items++;
						}
					}
				}
			}
		}
	}

	private void FillConsoles()
	{
		//Items grouped by Type
		UIAlbumItem.consoles_owned=null;

		// Each prefix gives one section in this order, even when its lookup returns no platforms.
		string[] prefixes={"Console","Portable","Tablet","PC"};

		for (int j=0;j<prefixes.Length;j++) {
			DAO.Gaming_platforms platforms = GamingPlatformDAO.GetPlatformsByPrefix (prefixes [j]);
			if(!initialized)
			{
				UIAlbumSection albSec=CreateNewSection();

				if(albSec!=null)
					albSec.FillConsoleType(prefixes[j]);
				foreach(DAO.Gaming_platform plat in platforms)
				{
					UIAlbumItem albItem=CreateNewItem(albSec);

					if(albItem!=null)
					{
						albItem.FillWithConsole(plat);
						albItem.gameObject.SetActive(true);
						cardsList.Add(albItem);
						total_items++;
						if(albItem.isOwned)
							owned_items++;
					}
				}
				albSec.gameObject.SetActive(true); 
			}
			else
			{
				foreach(DAO.Gaming_platform platf in platforms)
				{
					UIAlbumItem auxAlbItem=cardsList.Find((UIAlbumItem c) => { return c.id == platf.Id; });
					if(auxAlbItem!=null)
					{
						auxAlbItem.FillWithConsole(platf);
						total_items++;
						if(auxAlbItem.isOwned)
							owned_items++;
					}
				}
			}
		}
	}

	private void FillInstruments()
	{
		UIAlbumItem.instruments_owned=null;

		InstrumentDAO.InstrumentFamilyType[] family_array = (InstrumentDAO.InstrumentFamilyType[])EnumUtil.GetValues<InstrumentDAO.InstrumentFamilyType>();

		// Every family gets a section, empty ones included.
		foreach(InstrumentDAO.InstrumentFamilyType instr_fam in family_array)
		{
			List<DAO.Instrument_data> instruments=InstrumentDAO.GetInstrumentsByFamily(instr_fam);

			if(!initialized)
			{
				UIAlbumSection albSec=CreateNewSection();

				if(albSec!=null)
					albSec.FillInstrumentFamily(instr_fam);
				foreach(DAO.Instrument_data instrument in instruments)
				{
					UIAlbumItem albItem=CreateNewItem(albSec);
				
					if(albItem!=null)
					{
						albItem.FillWithInstrument(instrument);
						albItem.gameObject.SetActive(true);
						cardsList.Add(albItem);
						total_items++;
						if(albItem.isOwned)
							owned_items++;
					}
				}
				albSec.gameObject.SetActive(true); 
			}
			else
			{
				foreach(DAO.Instrument_data ins in instruments)
				{
					UIAlbumItem auxAlbItem=cardsList.Find((UIAlbumItem c) => { return c.id == ins.Id; });
					if(auxAlbItem!=null)
					{
						auxAlbItem.FillWithInstrument(ins);
						total_items++;
						if(auxAlbItem.isOwned)
							owned_items++;
					}
				}
			}
		}
	}

	/// <summary>
	/// DISPONIBLE shows cards with isAvailable set and TENGO shows cards with isOwned set; any
	/// other filter value leaves each card's active state as it was.
	/// </summary>
	public void updateVisibility()
	{
		foreach (UIAlbumItem item in cardsList) 
		{
			if(currentfilter==(int)Filter.ALL)
				item.gameObject.SetActive(true);
			else if(currentfilter==(int)Filter.DISPONIBLE)
				item.gameObject.SetActive(item.isAvailable);
			else if(currentfilter==(int)Filter.TENGO)
				item.gameObject.SetActive(item.isOwned);
		}
	}

	public void toggleChanged()
	{
		int filter=(int)Filter.ALL;
		// With no toggle on, nothing changes and the previous filter stays in force.
		if(toggleVisibility.AnyTogglesOn())
		{
			IEnumerable<Toggle> actives=toggleVisibility.ActiveToggles();
			// Toggles are told apart by GameObject name. If several active toggles match, the last
			// one enumerated wins, and an unknown name changes nothing.
			foreach(Toggle ti in actives)
			{
				if(ti.isOn)
				{
					if(ti.name=="ToggleSelected")
						filter=(int)Filter.TENGO;
					else if(ti.name=="ToggleAvailable")
						filter=(int)Filter.DISPONIBLE;
					else if(ti.name=="ToggleAll")
						filter=(int)Filter.ALL;
				}
			}

			if(filter!=currentfilter)
			{
				currentfilter=filter;
				updateVisibility();
			}
		}
	}
}
#endregion

#region UIAlbumSection
public class UIAlbumSection : MonoBehaviour {

	public Text sectionTitle;
	public Image icon;
	/// <summary>
	/// Maps six cloth types to icon file name parts. FillCloth indexes this map directly, so a type
	/// that is absent here throws KeyNotFoundException.
	/// </summary>
	private Dictionary<CustomizerDAO.ClothType,string> clothing_icon_names=new Dictionary<CustomizerDAO.ClothType, string>(){
		{CustomizerDAO.ClothType.neck,"accesorios"}, 
		{CustomizerDAO.ClothType.torso,"camiseta"},
		{CustomizerDAO.ClothType.glasses,"gafas"},
		{CustomizerDAO.ClothType.legs,"pantalones"},
		{CustomizerDAO.ClothType.hat,"sombrero"},
		{CustomizerDAO.ClothType.shoes,"zapatillas"}};


	public void FillCloth(CustomizerDAO.ClothType type)
	{
		// The title key is name_ plus the enum name, and the icon loads from Resources; for
		// example, torso loads GUI2.0/IconsClothing/icon_64_camiseta.
		sectionTitle.text=LocaleManager.getLiteral("name_"+type.ToString());
		icon.sprite=Resources.Load<Sprite>("GUI2.0/IconsClothing/icon_64_" + clothing_icon_names[type]);
	}

	public void FillHouse(int num_house)
	{
		sectionTitle.text=LocaleManager.getLiteral("_title_casa_"+num_house);
	}
	public void FillPCGroup(int pc_group)
	{
		// pc_group is zero-based; the n placeholder gets pc_group+1, so group 0 is shown as 1.
		sectionTitle.text=LocaleManager.getLiteral("_puesto_trabajo_num","n",(pc_group+1).ToString());
	}

	public void FillTechLevel(int level)
	{
		sectionTitle.text=LocaleManager.getLiteral("level_n","n",(level+1).ToString());
	}

	public void FillUtensilioFamily(UtensilioDAO.UtensilioUso uso)
	{
		// The keys are indexed 0, 1 and 2 in this order. The clamp keeps any enum value in range,
		// so a value of 5 uses index 2 and a negative value uses index 0.
		string[] str_array = {"cook_shop_tool_filter_table", "cook_shop_tool_filter_preparation", "cook_shop_tool_filter_cooking"};
		int int_uso = (int)uso;
		int_uso = Mathf.Clamp(int_uso,0,2);
		sectionTitle.text = LocaleManager.getLiteral(str_array[int_uso]);
	}

	public void FillInstrumentFamily(InstrumentDAO.InstrumentFamilyType t)
	{
		sectionTitle.text=InstrumentDAO.GetFamilyName(t);
	}

	public void FillConsoleType(string prefix)
	{
		// Any prefix outside these four leaves the title text unchanged.
		if(prefix=="Console")
			sectionTitle.text=LocaleManager.getLiteral("store_console_filter");
		else if(prefix=="Portable")
			sectionTitle.text=LocaleManager.getLiteral("console_filter_portable");
		else if(prefix=="Tablet")
			sectionTitle.text=LocaleManager.getLiteral("store_tablet_filter");
		else if(prefix=="PC")
			sectionTitle.text=LocaleManager.getLiteral("console_filter_computer");
	}
		
}
#endregion
