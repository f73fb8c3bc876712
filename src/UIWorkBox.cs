/*
 * Shows one job and turns it into an order. Init fills the name, reward, energy, duration and
 * image, and disables the accept button when the energy check fails. ButtonAcceptJob enqueues the
 * job for the first player at UIWork.lastSelectedDoor and hides all screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWorkBox : MonoBehaviour
{
    public void Init(WorkData.Work w)
    {
        // Init runs once per instance; later calls are ignored, even with a different job.
        if (this.initialized)
        {
            return;
        }
        this.work = w;
        if (this.nombre != null)
        {
            this.nombre.text = LocaleManager.getLiteral(this.work.literal);
        }
        if (this.reward != null)
        {
            this.reward.text = LocaleManager.formatMoneyShortDigits(this.work.awardMoney, 0, 5);
        }
        if (this.energy != null)
        {
            this.energy.text = LocaleManager.formatNumber(this.work.awardEnergy, 0);
        }
        if (this.time != null)
        {
            this.time.text = LocaleManager.getLiteral("delivery_date", "hours", LocaleManager.formatNumber(this.work.time, 0));
        }
        if (this.img != null)
        {
            // texture holds a 1-based number as text: "3" selects works[2].
            this.img.sprite = this.works[int.Parse(w.texture) - 1];
        }
        // Stored energy is scaled by 10 before the job's awardEnergy is added: energy 2 and
        // awardEnergy -25 give -5, so the button is disabled and the image drawn at half alpha.
        if ((float)Engine.Get().youtuber.energy * 10f + this.work.awardEnergy < 0f)
        {
            this.buttonAccept.interactable = false;
            this.img.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            this.buttonAccept.interactable = true;
            this.img.color = new Color(1f, 1f, 1f, 1f);
        }
        this.initialized = true;
    }

    public void ButtonAcceptJob()
    {
        OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_Job, Game.instance.player[0], UIWork.lastSelectedDoor);
        orderQueue.jobData = new OrderQueue.JobData();
        // The job's hours are divided by 24: a 12-hour job starts with remaining set to 0.5.
        orderQueue.jobData.remaining = this.work.time / 24f;
        orderQueue.jobData.work = this.work;
        Game.instance.player[0].EnqueueAction(orderQueue);
        UIController.instance.HideAllScreens();
        Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Trabajar);
    }

    private WorkData.Work work;

    private bool initialized;

    public Text nombre;

    public Text reward;

    public Text time;

    public Text energy;

    public Image img;

    public Button buttonAccept;

    public Sprite[] works;
}
