/*
 * Shows one company in a list, with its icon, its name and either its rank or a locked state.
 * Clicks go to the owning UIChannelSectionCompanies, which can clear the highlight through
 * setNotSelected.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UICompanyItem : MonoBehaviour {

	public Image companyIcon;
	public Text companyName;
	public Text companyRank;
	public Text companyLevel;
	public Button companyButton;

	public GameObject active;
	public GameObject candadoImage;

	private int index;
	private UIChannelSectionCompanies uiCompanies;
	private bool isEnabled;

	private Company_data company;

	public void initialize ( UIChannelSectionCompanies _uiCompanies, Company_data _company, int _index, bool _enabled)
	{
		active.SetActive (false);
		uiCompanies = _uiCompanies;
		index = _index;
		isEnabled = _enabled;
		company = _company;
		// Affinity comes from the unlocked-company record and is written to the label, but the
		// label is then hidden.
		companyLevel.text = CompanyDAO.getUnlockedCompanyById ((int)company.Id).Affinity.ToString();
		companyLevel.gameObject.SetActive (false);

		companyIcon.sprite = CompanyDAO.GetCompanyImage (company);
		companyName.text = CompanyDAO.GetCompanyName (company);
		// Enabled entries show the rank and accept clicks; disabled ones show a localized unknown,
		// block clicks and show the lock image.
		if (isEnabled){
			int companyLevelTemp = CompanyDAO.getCompanyLevel ((int)company.Id);
			companyRank.text = LocaleManager.getLiteral("rank") + ": "+companyLevelTemp;
			companyButton.interactable = true;
			candadoImage.SetActive(false);
		} else {
			companyRank.text = LocaleManager.getLiteral("unknown");
			companyButton.interactable = false;
			candadoImage.SetActive(true);
		}
	}

	public void onClickCompany()
	{
		active.SetActive (true);	
		uiCompanies.SelectCompany (index, company);
	}

	public void setNotSelected()
	{
		active.SetActive (false);	
	}

}
