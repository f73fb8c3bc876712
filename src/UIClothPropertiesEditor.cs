/*
 * Drives an editor panel for clothing items. A dropdown selects the clothing type, a
 * CharacterCustomizerTest holds the avatar preview, and the catalogue lives in ClothDAO's item
 * collections. InitEditor must run first to fill the type and dress code dropdowns and load game
 * data, because Update, the step buttons and ClothItemChanged all cast dropdown indices back to
 * enums. Each frame, Update shows or hides the model and plus buttons according to the catalogue
 * entries for the avatar's sex. The step buttons change the avatar's piece and redraw it,
 * ClothItemChanged copies an item into the form, and the change handlers reject edits with a
 * read-only exception while an item is held in current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using DAO;

public class UIClothPropertiesEditor : MonoBehaviour
{
    public Image imageColorPicker;
	public ColorPicker colorPicker;

	public GameObject goModel;
	public GameObject goVar;
	public GameObject goColor;
	public GameObject goPlusModel;
	public GameObject goPlusVar;
	public GameObject goPlusColor;

	public Image imageStore;
	public Dropdown dropdownPrefabPath;
	public Dropdown dropdownSex;
	public Dropdown dropdownSelection;
	public UIConfirmation uiconfirm;

	public InputField price;
	public InputField level;
	public InputField motivation;
	public InputField social;
	public InputField title;
	public InputField buy_location;
    public InputField prefabpath;
    public InputField texpath;
    public InputField colorhexa;
    public InputField inputStoreIcon;

    public Dropdown home;

	public Dropdown dresscode;
	public Dropdown dresscode_color;
	public Toggle available;


	public CharacterCustomizerTest cctest;

	public Text IDText;
	public Text textType;
	public Text textModel;
	public Text textVar;
	public Text textColor;

	public Button buttonDelete;

	/// <summary>
	/// Item being edited; delete is enabled, and the change handlers throw, only while it is
	/// non-null, and ClothItemChanged resets it to null first.
	/// </summary>
	private DAO.Cloth_item current = null;

	
	void Update()
	{ 
		// Delete availability follows current every frame, before the early return, so it updates
		// even while data is not loaded.
		buttonDelete.interactable = (current != null);

		// Nothing else runs until both the catalogue and the avatar exist.
		if (ClothDAO.dClothItems == null || cctest.avatar == null)
			return;

		// The cast relies on dropdown option i being the ClothType with value i, which holds when
		// ClothDataValuesHelper lists the types in value order.
		CustomizerDAO.ClothType type = (CustomizerDAO.ClothType) dropdownSelection.value;
		List<Cloth_item> list = ClothDAO.dClothItems[type].FindAll((c) => c.Sex == (int) cctest.avatar.sex );
		Avatar_piece currentPiece = cctest.avatar.pieces.Find((o) => o.Enum_type == (int)type);

		// Highest model number among this type's items for the avatar's sex, or -1 when there are
		// none; e.g. models 0, 2 and 1 give 2, and the model row is shown.
		int maxModel = -1;
		foreach (Cloth_item c in list) {
			if (c.Model > maxModel)
				maxModel = (int)c.Model;
		}
		if (maxModel >= 0) {
			if (!goModel.activeSelf)
				goModel.SetActive (true);
		} else 
		if (goModel.activeSelf) {
			goModel.SetActive (false);
		}

		// If the equipped piece is not among these items the method returns here, so both plus
		// buttons keep their previous state.
		Cloth_item currentEquippedCloth = list.Find ((c) => c.Id == currentPiece.Id_cloth);
		if (currentEquippedCloth == null)
			return;

		// Highest variation within the equipped item's model, or -1 if none; it gates the colour
		// plus button.
		int maxVariation = -1;
		List<Cloth_item> variationList = list.FindAll ((c) => c.Model == currentEquippedCloth.Model);
		foreach (Cloth_item c in variationList) {
			if (c.Variation > maxVariation)
				maxVariation = (int)c.Variation;
		}

		goPlusVar.SetActive (maxModel >= 0);
		goPlusColor.SetActive (maxModel >= 0 && !(maxVariation < 0));

	}


    /// <summary>
    /// Runs to completion on its first step, since its only yield is the final yield break. It
    /// fills the type dropdown in ClothDataValuesHelper order, loads game data, then rebuilds both
    /// dress code dropdowns.
    /// </summary>
    public IEnumerator InitEditor()
    {
		Debug.Log("init "+Application.dataPath);  
		
		List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
		for (int i = 0; i < CustomizerDAO.ClothDataValuesHelper.Length; i++) {
			CustomizerDAO.ClothType t = CustomizerDAO.ClothDataValuesHelper[i];
			list.Add (new Dropdown.OptionData (t.ToString()));
		}

		dropdownSelection.ClearOptions ();
		dropdownSelection.AddOptions (list);

		DAO.DAOExcel.loadGame(null, null, false);

        dresscode.captionText.text = LocaleManager.getLiteral("dresscode");
        dresscode.options = new List<Dropdown.OptionData>();
        // Enum.GetValues returns values sorted by value, so an option's index equals its enum
        // value only when the values run from 0 without gaps; ClothItemChanged depends on this
        // when it indexes options by enum value.
        foreach (ClothDAO.Dresscode item in Enum.GetValues(typeof(ClothDAO.Dresscode)))
        {
            Dropdown.OptionData dropOption = new Dropdown.OptionData(item.ToString());
            dresscode.options.Add(dropOption);
        }

		dresscode_color.captionText.text = LocaleManager.getLiteral("dresscode_color");
		dresscode_color.options = new List<Dropdown.OptionData>();
		foreach (ClothDAO.DresscodeColor item in Enum.GetValues(typeof(ClothDAO.DresscodeColor)))
		{
            Dropdown.OptionData dropOption = new Dropdown.OptionData(item.ToString());
			dresscode_color.options.Add(dropOption);

		}
		// The picker starts hidden until OpenColorPicker shows it.
		colorPicker.gameObject.SetActive (false);

        yield break;
    }
	
	/// <summary>
	/// Saves every loaded item, then calls ClothDAO.GetAll; DeleteEntry calls this before deleting.
	/// </summary>
	public void SaveAll()
	{
		foreach (DAO.Cloth_item item in ClothDAO.clothItems)
		{
			item.Save ();
		}

		ClothDAO.GetAll ();
	}

	public void ClothItemChanged(DAO.Cloth_item current_temp)
	{
		current = null;
		
		// Store icon resource path; for the eyes and beard types every "face" in it is swapped,
		// e.g. Store_icon_path "face_03" becomes "Store/Cloth/eyes_03" for eyes or
		// "Store/Cloth/mouth_03" for beard.
		string s = "Store/Cloth/" + current_temp.Store_icon_path;

		if (dropdownSelection.value == ((int) CustomizerDAO.ClothType.eyes))
			s = s.Replace("face", "eyes"); 

		if (dropdownSelection.value == ((int) CustomizerDAO.ClothType.beard))
			s = s.Replace("face", "mouth"); 

		// Resources.Load returns null when no sprite exists at that path, leaving the image
		// without a sprite.
		imageStore.sprite = Resources.Load<Sprite> (s);

		imageStore.color = CustomizerDAO.hexToColor (current_temp.Color_hex);
		
		price.text = "" + current_temp.Price;
		level.text = "" + current_temp.Level;
		motivation.text = "" + current_temp.Reward_motivation;
		social.text = "" + current_temp.Reward_social;

		// Dropdown indices come straight from the item's numeric fields, so each value must be a
		// valid option index or the options lookup throws.
		this.home.value = (int)current_temp.Num_house;
        this.home.captionText.text = this.home.options[(int)current_temp.Num_house].text;

        dresscode.value = (int)current_temp.Dresscode;
        dresscode.captionText.text = dresscode.options[(int)current_temp.Dresscode].text;

        dresscode_color.value = (int)current_temp.Dresscode_color;
        dresscode_color.captionText.text = dresscode_color.options[(int)current_temp.Dresscode_color].text;

        this.available.isOn = (current_temp.Is_in_character_creation == 1);

		buy_location.text = "" + current_temp.Buy_location;
        prefabpath.text = current_temp.Path_prefab;
        texpath.text = current_temp.Path_texture;
		colorhexa.text = current_temp.Color_hex;
		this.imageColorPicker.color = CustomizerDAO.hexToColor (current_temp.Color_hex);

		textType.text = current_temp.Type.ToString();
		textModel.text = current_temp.Model.ToString();
		textVar.text = current_temp.Variation.ToString();
		textColor.text = current_temp.Color.ToString();

		this.inputStoreIcon.text = current_temp.Store_icon_path;

		dropdownSex.value = (int)current_temp.Sex;

		// The form is already filled when this exception is raised, so the display shows the item
		// even though the call ends in an exception.
		throw new Exception("this is readonly");
	}


    /// <summary>
    /// Packs red, green and blue as two uppercase hex digits each and drops alpha; e.g. (255, 79,
    /// 88) gives "FF4F58".
    /// </summary>
    private string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

	/// <summary>
	/// Each change handler from here to colorPickerChanged does nothing while current is null and
	/// throws a read-only exception otherwise.
	/// </summary>
	public void priceChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

	public void titleChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

	public void storeIconchanged()
	{
		if (current != null) {
			throw new Exception("this is readonly");
		}
	}

	public void buyLocationChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

	public void motivationChanged()
	{
		if (current != null) 
			throw new Exception("this is readonly");
	}

	public void socialChanged()
	{
		if (current != null) 
			throw new Exception("this is readonly");
	}

	public void levelChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

	public void houseChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

	public void dresscodeChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

	public void dresscodeColorChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

	public void availableChanged()
	{
        if (current != null)
			throw new Exception("this is readonly");
	}
	
    public void prefabchanged()
    {
        if (current != null)
			throw new Exception("this is readonly");
    }

    public void texturechanged()
    {
        if (current != null)
			throw new Exception("this is readonly");
    }

    public void colorchanged()
    {
        if (current != null)
			throw new Exception("this is readonly");
    }

	public void colorPickerChanged()
	{
		if (current != null)
			throw new Exception("this is readonly");
	}

    /// <summary>
    /// Unlike the other change handlers, this one throws whatever current holds.
    /// </summary>
    public void sexChanged()
    {
        throw new Exception("this is readonly");
    }

	/// <summary>
	/// Asks only while an item is held. On confirmation it saves all items before deleting, calls
	/// GetAll, resets the avatar to its default, redraws it and notifies the editor with the
	/// selected type.
	/// </summary>
	public void DeleteEntry()
	{
		if(current != null)
			uiconfirm.Show ("Are you sure you want to delete this entry?", delegate(bool ok) {
				if (ok) {
					SaveAll ();
					current.Delete ();
					ClothDAO.GetAll ();
					cctest.avatar.Default ();
					cctest.customizer.Customize (cctest.avatar, null, true);
					cctest.notifyEditor ((CustomizerDAO.ClothType) dropdownSelection.value);
				}
			});

	}

	/// <summary>
	/// Switches the avatar's sex, redraws it and notifies the editor; Update then filters items by
	/// the new sex.
	/// </summary>
	public void ButtonSexChange()
	{
		cctest.avatar.ChangeSex ();
		cctest.customizer.Customize (cctest.avatar, null, true);
		cctest.notifyEditor ();
	}


	/// <summary>
	/// Steps to the previous model and resets variation and colour to 0, so the new model starts at
	/// its first variation and colour, then redraws the avatar and notifies the editor.
	/// </summary>
	public void ButtonModelPrev()
	{
		cctest.avatar.ChangePiece ((CustomizerDAO.ClothType)dropdownSelection.value, -1);
		cctest.avatar.SetVariation ((CustomizerDAO.ClothType)dropdownSelection.value, 0);
		cctest.avatar.SetColor ((CustomizerDAO.ClothType)dropdownSelection.value, 0);
		cctest.customizer.Customize (cctest.avatar, null, false);
		cctest.notifyEditor ();
	}
	
	/// <summary>
	/// Same as ButtonModelPrev, stepping forward.
	/// </summary>
	public void ButtonModelNext() {
		cctest.avatar.ChangePiece ((CustomizerDAO.ClothType)dropdownSelection.value, 1);
		cctest.avatar.SetVariation ((CustomizerDAO.ClothType)dropdownSelection.value, 0);
		cctest.avatar.SetColor ((CustomizerDAO.ClothType)dropdownSelection.value, 0);
		cctest.customizer.Customize (cctest.avatar, null, false);
		cctest.notifyEditor ();
	}


	/// <summary>
	/// Steps the variation back and resets only the colour to 0, leaving the model unchanged.
	/// </summary>
	public void ButtonVarPrev() {
		cctest.avatar.ChangeVariation ((CustomizerDAO.ClothType)dropdownSelection.value, -1);
		cctest.avatar.SetColor ((CustomizerDAO.ClothType)dropdownSelection.value, 0);
		cctest.customizer.Customize (cctest.avatar, null, false);
		dropdownSelection.value = dropdownSelection.value;
		cctest.notifyEditor ();
	}

	public void ButtonVarNext()
	{
		cctest.avatar.ChangeVariation ((CustomizerDAO.ClothType)dropdownSelection.value, 1);
		cctest.avatar.SetColor ((CustomizerDAO.ClothType)dropdownSelection.value, 0);
		cctest.customizer.Customize (cctest.avatar, null, false);
		dropdownSelection.value = dropdownSelection.value;
		cctest.notifyEditor ();
	}
	
	/// <summary>
	/// Steps only the colour and keeps the model and variation.
	/// </summary>
	public void ButtonColorPrev()
	{
		cctest.avatar.ChangeColor ((CustomizerDAO.ClothType)dropdownSelection.value, -1);
		cctest.customizer.Customize (cctest.avatar, null, false);
		dropdownSelection.value = dropdownSelection.value;
		cctest.notifyEditor ();
	}
	
	public void ButtonColorNext()
	{
		cctest.avatar.ChangeColor ((CustomizerDAO.ClothType)dropdownSelection.value, 1);
		cctest.customizer.Customize (cctest.avatar, null, false);
		dropdownSelection.value = dropdownSelection.value;
		cctest.notifyEditor ();
	}

	public void OpenColorPicker()
	{
		// Starts from the colour shown for the last displayed item.
		colorPicker.CurrentColor = imageColorPicker.color;
		colorPicker.gameObject.SetActive (true);
	}


	/// <summary>
	/// Finds the highest model number for the selected type and sex, then raises the read-only
	/// exception.
	/// </summary>
	public void ButtonModelPlus() {
		List<Cloth_item> list = ClothDAO.dClothItems[(CustomizerDAO.ClothType)dropdownSelection.value].FindAll ((c) => c.Sex == (int)cctest.avatar.sex);
		
		int max = -1;
		foreach (Cloth_item c in list) {
			if (c.Model > max)
				max = (int)c.Model;
		}

		Cloth_item p = new Cloth_item();

		throw new Exception("this is readonly");
	}

	/// <summary>
	/// Returns quietly if the equipped piece is not among this sex's items; otherwise it finds the
	/// highest variation of the piece's model and raises the read-only exception.
	/// </summary>
	public void ButtonVarPlus()
	{
		List<Cloth_item> list = ClothDAO.dClothItems[(CustomizerDAO.ClothType)dropdownSelection.value].FindAll ((c) => c.Sex == (int)cctest.avatar.sex);
		Avatar_piece currentPiece = cctest.avatar.pieces.Find ((o) => o.Enum_type == dropdownSelection.value);
		Cloth_item currentEquippedCloth = list.Find ((c) => c.Id == currentPiece.Id_cloth);
		
		if (currentEquippedCloth == null)
			return;
		
		int maxVariation = -1;
		List<Cloth_item> variationList = list.FindAll ((c) => c.Model == currentEquippedCloth.Model);
		foreach (Cloth_item c in variationList) {
			if (c.Variation > maxVariation)
				maxVariation = (int)c.Variation;
		}


		Cloth_item p = new Cloth_item();

		throw new Exception("this is readonly");
	}
	
	/// <summary>
	/// Works like ButtonVarPlus, but also finds the highest colour within the equipped model and
	/// variation before raising the read-only exception.
	/// </summary>
	public void ButtonColorPlus()
	{
		List<Cloth_item> list = ClothDAO.dClothItems[(CustomizerDAO.ClothType)dropdownSelection.value].FindAll ((c) => c.Sex == (int)cctest.avatar.sex);
		Avatar_piece currentPiece = cctest.avatar.pieces.Find ((o) => o.Enum_type == dropdownSelection.value);
		Cloth_item currentEquippedCloth = list.Find ((c) => c.Id == currentPiece.Id_cloth);

		if (currentEquippedCloth == null)
			return;

		int maxVariation = -1;
		List<Cloth_item> variationList = list.FindAll ((c) => c.Model == currentEquippedCloth.Model);
		foreach (Cloth_item c in variationList) {
			if (c.Variation > maxVariation)
				maxVariation = (int)c.Variation;
		}

		int maxColor = -1;
		List<Cloth_item> colorList = list.FindAll ((c) => c.Model == currentEquippedCloth.Model && c.Variation == currentEquippedCloth.Variation);
		foreach (Cloth_item c in colorList) {
			if (c.Color > maxColor)
				maxColor = (int)c.Color;
		}

		Cloth_item p = new Cloth_item();

		throw new Exception("this is readonly");
	}




	/// <summary>
	/// Logs the avatar as its sex number, then '#', then the cloth id of each part in
	/// ClothDataValuesHelper order, comma-separated; e.g. sex 1 with ids 4, 7 and 12 logs
	/// "1#4,7,12".
	/// </summary>
	public void UpdateAvatarDescriptor()
	{
		string avatarResume = string.Empty;
		AvatarData avatar = cctest.avatar;

		for ( int i = 0; i < CustomizerDAO.ClothDataValuesHelper.Length; i++) {
			CustomizerDAO.ClothType part = CustomizerDAO.ClothDataValuesHelper[i];

			string s = string.Empty;
			string material = string.Empty;
			s = avatar.GetGenericPartAndTexture (ref material, part);

			Avatar_piece ap = avatar.GetPiece (part);

			// A comma goes before every id except the first.
			if (avatarResume != string.Empty)
				avatarResume += ",";

			avatarResume += ap.Id_cloth;

		}
		Debug.Log ((int)avatar.sex + "#" + avatarResume);
	}

}
