/*
 * Builds a scrollable list with one item per entry in CompanyDAO.Companies and shows a profile
 * panel for whichever company is selected. Each rebuild starts in an unselected state with the
 * empty profile showing. SelectCompany swaps the selection and, for unlocked companies, stores the
 * matching UnlockedCompanies record in companyAffinity. The fill methods then read that record and
 * companyDataSelected, so both must be set before FillCompanyInfo runs. OnClickCollectReward sends
 * the selected company's present through the DAO that matches the current channel type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIChannelSectionCompanies : UIChannelScreenSection
{
    [Header("Box1")]
    public Text representanteTitle;
    public Text representanteName;
    public Image avatar;
    public Text companyType;
    public Image companyTypeIcon;
    public Image companyIcon;
    public Text companyName;

    [Header("Box2")]
    public Text titleBox2;
    public Text rank;
    public Text nextRank;
    public Slider sliderValue;
    public Text[] Textos;

    [Header("Box3")]
    public Text titleBox3;
    public Text[] goodTexts;
    public Text[] badTexts;
    public Button collectReward;
    public Text collectRewardText;

    [Header("Other")]
    public GameObject companyPrefab;
    public GameObject listContent;
    public GameObject boxProfile;
    public GameObject boxEmptyProfile;

    /// <summary>
    /// One instantiated list item per company, in the same order as CompanyDAO.Companies, so index
    /// i here and in the DAO list refer to the same company.
    /// </summary>
    List<GameObject> companiesGO;
    /// <summary>
    /// -1 means nothing is selected; FillData resets it to -1 after every rebuild.
    /// </summary>
    int indexSelected;
    Company_data companyDataSelected;
    Company companyAffinity;

    public override void FillData(Channel _channel)
    {
        FillCompanies();
        boxEmptyProfile.SetActive(true);
        if (boxProfile)
        {
            boxProfile.SetActive(false);
        }
        // FillCompanies runs first so that this reset applies to the freshly built list.
        indexSelected = -1;
    }

    void FillCompanies()
    {
        InstantiateCompanies();
        Company_datas companies = CompanyDAO.Companies;
        // Indexes companies and companiesGO with the same i, which relies on InstantiateCompanies
        // having just created exactly companies.Count items. An item is initialised as unlocked
        // only when its matching record has Unlocked == 1.
        for (int i = 0; i < companiesGO.Count; i++) {
            if (CompanyDAO.UnlockedCompanies.Find((Company uc) => {
                return uc.Id_company == companies[i].Id;
            }).Unlocked == 1) {
                companiesGO[i].GetComponent<UICompanyItem>().initialize(this, companies[i], i, true);
            } else {
                companiesGO[i].GetComponent<UICompanyItem>().initialize(this, companies[i], i, false);
            }
        }
    }

    void InstantiateCompanies()
    {
        // Clearing the old items first keeps repeated FillData calls from stacking duplicate
        // entries under listContent.
        DestroyChildren(listContent.transform);
        Company_datas companies = CompanyDAO.Companies;
        companiesGO = new List<GameObject>();
        for (int i = 0; i < companies.Count; i++)
        {
            GameObject instance = Instantiate(companyPrefab, Vector3.zero, Quaternion.identity);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            instance.transform.SetParent(listContent.transform, false);
            companiesGO.Add(instance);
        }
    }

    void DestroyChildren(Transform transform)
    {
        // Walks backwards so that index i stays valid while children are removed.
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        // Unity's Destroy takes effect only at the end of the frame. Detaching empties childCount
        // right away, so the new items become the only children.
        transform.DetachChildren();
    }

    public void SelectCompany(int index, Company_data _companySelected)
    {
        if (companyDataSelected != null) {
            // Switching to a different item tells the old one to drop its selected look.
            // Reselecting the same item, or having no index, instead re-shows the profile when the
            // previous company has any record, whatever its Unlocked value.
            if (indexSelected != -1 && indexSelected != index) {
                companiesGO[indexSelected].GetComponent<UICompanyItem>().setNotSelected();
            } else if (boxProfile != null && CompanyDAO.UnlockedCompanies.Find((Company uc) => { return uc.Id_company == companyDataSelected.Id; }) != null) {
                boxProfile.SetActive(true);
            }
        }
        companyDataSelected = _companySelected;
        indexSelected = index;
        Company comp = CompanyDAO.UnlockedCompanies.Find((Company uc) => { return uc.Id_company == companyDataSelected.Id; });
        // The profile is filled and shown only for a record with Unlocked == 1. Locked companies,
        // or companies with no record, get the empty panel.
        if (comp != null && comp.Unlocked == 1) {
            // companyAffinity must be assigned before FillCompanyInfo, because every fill step
            // reads it.
            companyAffinity = CompanyDAO.UnlockedCompanies.Find((Company uc) => { return uc.Id_company == companyDataSelected.Id; });
            FillCompanyInfo();
            boxEmptyProfile.SetActive(false);
            boxProfile.SetActive(true);
        } else {
            boxEmptyProfile.SetActive(true);
            boxProfile.SetActive(false);
        }
    }

    public void OnClickCollectReward()
    {
        bool presentCollected = false;
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            if (GamingGameLibraryDAO.SendCompanyPresent((int)companyDataSelected.Id))
            {
                presentCollected = true;
            }
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            if (MusicLibraryDAO.SendCompanyPresent((int)companyDataSelected.Id))
            {
                presentCollected = true;
            }
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            // For the cooking channel the present depends on company type. Ingredient companies go
            // to IngredienteDAO, utensil and recipe companies go to CocinaLibraryDAO, and any
            // other type leaves presentCollected false and the button unchanged.
            if (companyDataSelected.Company_type == (int)CompanyDAO.CompanyType.Ingredientes)
            {
                IngredienteDAO.sendCompanyPresentIngredient((int)companyDataSelected.Id);
                presentCollected = true;
            }
            else if (companyDataSelected.Company_type == (int)CompanyDAO.CompanyType.Utensilios || companyDataSelected.Company_type == (int)CompanyDAO.CompanyType.Recetas)
            {
                CocinaLibraryDAO.sendCompanyPresentReceta((int)companyDataSelected.Id);
                presentCollected = true;
            }
        }

        if (presentCollected)
        {
            // After a successful send, the button shows the same "return at day" state that
            // fillRankInfo shows when Present_collected is 1.
            collectReward.interactable = false;
            collectRewardText.text = LocaleManager.getLiteral("return_at_day", "day", companyDataSelected.Delivery_delay.ToString());
        }
    }

    void FillCompanyInfo()
    {
        FillGeneralInfo();
        fillRankInfo();
        fillActionsInfo();
    }

    void FillGeneralInfo()
    {
        YoutuberController youtuber = CompanyDAO.GetYoutuberControlerCompany(companyAffinity.Id_company);
        Youtuber representante = YoutuberDAO.GetYoutuber(companyAffinity.Id_npc);
        representanteName.text = representante.Name;
        Game.instance.youtubeGen.GetPhoto(youtuber, (Sprite s, Object d) => { if (avatar != null) { avatar.sprite = s; } });
        companyType.text = LocaleManager.getLiteral("_company_type_"+((CompanyDAO.CompanyType)companyDataSelected.Company_type).ToString());
        companyName.text = LocaleManager.getLiteral(companyDataSelected.Name);
        companyTypeIcon.sprite = CompanyDAO.GetCompanyTypeImage(companyDataSelected);
        companyIcon.sprite = CompanyDAO.GetCompanyImage(companyDataSelected);
    }

    void fillRankInfo()
    {
        // Affinity is scaled against a fixed maximum of 149. For example, an affinity of 74 gives
        // a slider value of about 0.497 and the label "74/149".
        sliderValue.value = (float)companyAffinity.Affinity / 149f;
        nextRank.text = companyAffinity.Affinity + "/" + 149;
        // Defaults to disabled. The button is enabled only when the present is uncollected and the
        // company level is at least 3. A collected present instead shows the delivery-delay text.
        collectReward.interactable = false;
        collectRewardText.text = LocaleManager.getLiteral("collect_present");
        if (companyAffinity.Present_collected == 0 && CompanyDAO.getCompanyLevel((int)companyAffinity.Id_company) >= 3) {
            collectReward.interactable = true;
            collectRewardText.text = LocaleManager.getLiteral("collect_present");
        }
        else if (companyAffinity.Present_collected == 1) {
            collectReward.interactable = false;
            collectRewardText.text = LocaleManager.getLiteral("return_at_day", "day", companyDataSelected.Delivery_delay.ToString());
        }
        int level = CompanyDAO.getCompanyLevel((int)companyDataSelected.Id);
        // Each Textos entry needs a CanvasGroup and there must be at least four. Level 2, for
        // example, shows entries 0 and 1 at full alpha and dims entries 2 and 3 to 0.4.
        if (level >= 1) { Textos[0].GetComponent<CanvasGroup>().alpha = 1f; } else { Textos[0].GetComponent<CanvasGroup>().alpha = 0.4f; }
        if (level >= 2) { Textos[1].GetComponent<CanvasGroup>().alpha = 1f; } else { Textos[1].GetComponent<CanvasGroup>().alpha = 0.4f; }
        if (level >= 3) { Textos[2].GetComponent<CanvasGroup>().alpha = 1f; } else { Textos[2].GetComponent<CanvasGroup>().alpha = 0.4f; }
        if (level >= 4) { Textos[3].GetComponent<CanvasGroup>().alpha = 1f; } else { Textos[3].GetComponent<CanvasGroup>().alpha = 0.4f; }
    }

    void fillActionsInfo()
    {
        int[] competency = CompanyDAO.getCompanyCompetency((int)companyDataSelected.Id);
        // A first competency value of 0 hides the extra good and bad lines. Otherwise the name of
        // the company with that id fills the "companyName" placeholder in literals 8 and 7.
        if (competency[0] == 0)
        {
            goodTexts[4].gameObject.SetActive(false);
            badTexts[2].gameObject.SetActive(false);
        }
        else
        {
            string competency_name = LocaleManager.getLiteral(CompanyDAO.GetCompanyById(competency[0]).Name);
            goodTexts[4].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[8], "companyName", competency_name);
            badTexts[2].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[7], "companyName", competency_name);
            goodTexts[4].gameObject.SetActive(true);
            badTexts[2].gameObject.SetActive(true);
        }
        // Literals 1–6 are fixed texts. This needs at least five goodTexts and three badTexts.
        goodTexts[0].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[1]);
        goodTexts[1].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[2]);
        goodTexts[2].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[3]);
        goodTexts[3].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[4]);
        badTexts[0].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[5]);
        badTexts[1].text = LocaleManager.getLiteral(CompanyDAO.companyActionLiterals[6]);
    }

}
