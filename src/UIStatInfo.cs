/*
 * Shows one stat of the selected YoutuberController as a bar, picking one of three images by
 * value: green above 80, blue above 20, and red otherwise, blinking in alpha. FOOD reads hunger
 * and ENERGY reads energy; other stats, or no engine or youtuber, read as 0 and show an empty red
 * bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatInfo : MonoBehaviour {

    public enum EStat {ENERGY, FOOD, SOCIAL, MOTIVATION };

    public Image imageBlue;
    public Image imageRed;
    public Image imageGreen;
    public EStat stat;

    public float speedDanger = 2f;
    public float speedRed = 2.5f;


    float lerpDangerIcon = 0f;
    float lerpRed = 0f;


	void Update() {
        if (Game.instance.loading)
            return;

        // Values are treated as 0..100; for example, 50 shows blue with fill 0.5, while exactly 80
        // is still blue and exactly 20 is red.
        float currStatNumber = GetNumberForStat();
        if (currStatNumber > 80)//green
        {
            imageRed.enabled = false;
            imageBlue.enabled = false;
            imageGreen.enabled = true;
            imageGreen.fillAmount = currStatNumber / 100;
        }
        else if (currStatNumber > 20)//blue
        {
            imageBlue.enabled = true;
            imageRed.enabled = false;
            imageGreen.enabled = false;
            imageBlue.fillAmount = currStatNumber / 100;
        }
        else//red
        {
            imageBlue.enabled = false;
            imageRed.enabled = true;
            imageGreen.enabled = false;
            imageRed.fillAmount = currStatNumber / 100;

            //blink icon 
            lerpDangerIcon += Time.deltaTime * speedDanger;
            // lerpRed keeps growing while the stat stays red; PingPong folds it into 0..1, so at
            // the default 2.5 per second one full fade out and back takes 0.8 seconds.
            lerpRed += Time.deltaTime * speedRed;

            float pingpongRed = Mathf.PingPong(lerpRed, 1); //1 -> .3
            imageRed.color = Color32.Lerp(new Color32(152, 6, 6, 255), new Color32(152, 6, 6, 77), pingpongRed);
        }

    }

    /// <summary>
    /// Returns the current change rate for FOOD or ENERGY, and 0 while time is paused, when no
    /// youtuber is selected or for other stats.
    /// </summary>
    float GetSpeedForStat()
    {
        if (Engine.Get() == null || Engine.Get().isTimePaused)
            return 0f;

        YoutuberController myYotuber = Engine.Get().GetSelectedYoutuber();
        if (myYotuber == null)
            return 0f;

        if (stat == EStat.FOOD)
            return myYotuber.GetCurrentSpeedFood();
        else if (stat == EStat.ENERGY)
            return myYotuber.GetCurrentSpeedEnergy();
        return 0f;
    }

    float GetNumberForStat()
    {
        if (Engine.Get() == null)
            return 0f;
        

        YoutuberController myYotuber = Engine.Get().GetSelectedYoutuber();
        if (myYotuber == null)
            return 0f;

        if (stat == EStat.FOOD)
            return myYotuber.hunger;
        else if (stat == EStat.ENERGY)
            return myYotuber.energy;
        return 0f;
    }

   
}
