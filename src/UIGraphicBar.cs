/*
 * Shows one video's value as a proportional fill bar with a formatted label. Clicking it opens
 * that video's details.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIGraphicBar : MonoBehaviour
{
    public Text videoTitle;
    public Text videoData;
    public Image bar;
    Video video;
    
    public void FillBar(float _value, float _max, Video _video, int data_type)
    {
        video = _video;
        // Fill is the ratio of value to maximum; for example, 30 of 120 gives 0.25.
        bar.fillAmount = _value / _max;
        videoTitle.text = video.Title;
        // Type 1 shows a number, 2 shows money, and 3 shows a whole percentage truncated toward
        // zero. Any other type leaves the previous label.
        if(data_type == 1)
        { videoData.text = LocaleManager.formatNumber(_value, 0); }
        else if (data_type == 2)
        { videoData.text = LocaleManager.formatMoney(_value,0); }
        else if (data_type == 3)
        { videoData.text = (int)_value + "%"; }
        GetComponent<Button>().interactable = true;
    }

    public void OnVideoDetailsClick()
    {
        if (UIController.instance != null)
        {
            // Any open popup is dismissed first, so the detail view is not shown on top of it.
            if (UIController.instance.activePopup != null)
                UIController.instance.activePopup.Out();
            UIController.instance.ShowVideoDetail(video);
        }
    }
}
