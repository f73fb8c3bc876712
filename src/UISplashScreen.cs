/*
 * Switches the splash screen's sections. Awake shows uplayStart and hides saveInfo and the
 * locale-dependent content, which CanShowLocaleDependantContent reveals later. ShowSaveInfo swaps
 * uplayStart for saveInfo.
 */
using UnityEngine;

public class UISplashScreen : MonoBehaviour
{
    private void Awake()
    {
        if (this.uplayStart && !this.uplayStart.activeSelf)
        {
            this.uplayStart.SetActive(true);
        }
        if (this.saveInfo && this.saveInfo.activeSelf)
        {
            this.saveInfo.SetActive(false);
        }
        this.localeDependantcontent.SetActive(false);
    }

    public void ChangeMessage()
    {
        this.messageConsole.OnGameInputChanged();
        this.messagePC.OnGameInputChanged();
    }

    public void CanShowLocaleDependantContent()
    {
        this.localeDependantcontent.SetActive(true);
    }

    public void ShowSkip()
    {
        if (this.skipLegend != null)
        {
            // Passing true includes inactive children, because the legend is still hidden here;
            // each SwitchVisibilityByPlatform is refreshed before the legend is shown.
            SwitchVisibilityByPlatform[] componentsInChildren = this.skipLegend.GetComponentsInChildren<SwitchVisibilityByPlatform>(true);
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                componentsInChildren[i].OnGameInputChanged();
            }
            this.skipLegend.SetActive(true);
        }
    }

    public void ShowSaveInfo()
    {
        if (this.uplayStart != null)
        {
            this.uplayStart.SetActive(false);
        }
        // saveInfo must be assigned here, while uplayStart may be left unassigned.
        this.saveInfo.SetActive(true);
    }

    public GameObject uplayStart;

    public GameObject localeDependantcontent;

    public GameObject skipLegend;

    public GameObject saveInfo;

    public SwitchVisibilityByPlatform messageConsole;

    public SwitchVisibilityByPlatform messagePC;
}
