/*
 * Shows a party countdown box in a fixed set of event scenes. CheckHasToShow decides visibility
 * and arms the counter. Update then rewrites the mm:ss text about once per second of scaled game
 * time, and ButtonIrseYa calls quickDissmiss while the counter is armed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UITopEventCounter : MonoBehaviour
{
    /// <summary>
    /// Set only by CheckHasToShow; it gates both Update and ButtonIrseYa.
    /// </summary>
    private bool _active = false;

    /// <summary>
    /// Seconds until the next text refresh, reduced by Time.deltaTime each frame.
    /// </summary>
    private float timeCountScript;

    public Text timeLeftBox;

    void Start()
    {
    }

    void Update()
    {
        if (_active == true && timeCountScript < 0f)
        {
            float segundosRestantesEvento = 0.0f;
            float timeMultiplier = Engine.Get().seconds_per_day;
            if (timeMultiplier > 0)
            {
                if (Game.instance.isParty == true || Game.instance.isPartyOutside)
                {
                    // Converts partyRemainingTime to seconds through seconds_per_day. Outside a
                    // party the value stays 0 and the text reads "00:00".
                    segundosRestantesEvento = Engine.Get().youtuber.partyRemainingTime * timeMultiplier;
                }

                // Hours are dropped by the modulo: 125.7 s gives "02:05", and 3700 s gives
                // "01:40".
                float minutes = Mathf.FloorToInt(segundosRestantesEvento / 60F) % 60;
                float seconds = Mathf.FloorToInt(segundosRestantesEvento) % 60;

                if (minutes < 0) { minutes = 0; }

                if (seconds < 0) { seconds = 0; }

                StringBuilder timeFormat = new StringBuilder();

                if (minutes <= 9) { timeFormat.Append("0"); }

                timeFormat.Append(minutes);

                timeFormat.Append(":");

                if (seconds <= 9) { timeFormat.Append("0"); }

                timeFormat.Append(seconds);

                timeLeftBox.text = timeFormat.ToString();
            }

            // Resets even when seconds_per_day is 0 or less and no text was written.
            timeCountScript = 1f;
        }

        timeCountScript -= Time.deltaTime;
    }

    /// <summary>
    /// The box is shown only in the listed scenes when a place exists, a party flag is set and the
    /// place hasn't ended; every other case hides it and disarms the counter. The text is cleared
    /// so no old value shows before the first refresh.
    /// </summary>
    public void CheckHasToShow()
    {
        if (Loader.ActualScene == Loader.Escenario.cine || Loader.ActualScene == Loader.Escenario.Disco
                || Loader.ActualScene == Loader.Escenario.Barco || Loader.ActualScene == Loader.Escenario.Feria1
                || Loader.ActualScene == Loader.Escenario.Feria2 || Loader.ActualScene == Loader.Escenario.Feria3
                || Loader.ActualScene == Loader.Escenario.Conciertos1 || Loader.ActualScene == Loader.Escenario.Conciertos2
                || Loader.ActualScene == Loader.Escenario.Conciertos3)
        {
            if (Game.instance.place != null)
            {
                if (Game.instance.isParty == true || Game.instance.isPartyOutside == true)
                {
                    if (!Game.instance.place.HasEnded)
                    {
                        _active = true;
                        gameObject.SetActive(true);
                        this.timeLeftBox.text = string.Empty;

                    }
                    else
                    {
                        _active = false;
                        gameObject.SetActive(false);
                    }

                }
                else
                {
                    _active = false;
                    gameObject.SetActive(false);
                }
            }
            else
            {
                _active = false;
                gameObject.SetActive(false);
            }
        }
        else
        {
            _active = false;
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Acts only while the counter is armed and a place exists.
    /// </summary>
    public void ButtonIrseYa()
    {
        if (_active)
        {
            if (Game.instance.place != null)
            {
                Game.instance.quickDissmiss();
            }
        }
    }
}
