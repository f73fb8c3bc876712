/*
 * Shows the post-concert results in two steps: a skills step with per-minigame hits, score, max
 * chain and rank, then an economic step reached through Next. In() calls FillData, which resets
 * every label to "-". It then reads the results from ConcertDAO, credits money, adds channel
 * subscribers and updates channel morale. Out restores Game.currentEngine from Game.instance and
 * loads the room. The cancel input is bound to ButtonClose in In and unbound in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIConcertResult : UIGenericScreen {

    private DAO.Event evt;
    private Concert_data concertData;

    public Text titleConcert;
    public Text nameConcertHall;
    public Text nameTypeConcert;

    [Header("Step 1")]
    public GameObject stepSkillsBox;
    public Text[] scoreMiniGameText;
    public Text totalScoreText;
    public Text chainText;
    public Sprite[] listRankSprites;
    public Image resultRankImage;
    public Button nextStepButton;

    [Header("Step 2")]
    public GameObject stepEconomicBox;
    public GameObject teloneroBox;
    public Text subsResultText;
    public Text resultTaquillaText;
    public Text preOrderResultText;
    public Text totalSellResultText;
    public Text expenseResultText;
    public Text ticketOfficeResultText;
    public Text merchandisingResultText;
    public Text totalResultText;
    public Button readyButton;

    private int totalScoreInt;

    /// <summary>
    /// Pairs with the subscription made in In, so the cancel input stops closing this screen once
    /// it is disabled.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= ButtonClose;
    }

    protected override void FillData()
    {
         //CleanUI
        if (Game.instance.loading == true)
        {
            // Returning here during loading also skips the money, subscriber and morale updates
            // made in InitializeData.
            return;
        }

        Default();

        // Each run of InitializeData applies the money, subscriber and morale changes again, so
        // they are added once per In() call.
        InitializeData();
    }
    public void ButtonClose()
    {
        Out();
    }
    #region Screen Management
    /// <summary>
    /// The callback runs right after FillData, and ButtonClose is hooked to cancel only after that.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In();
        FillData();

        if(callback != null)
        {
            callback();
        }
        InputEventManager.OnCancel += ButtonClose;
    }

    /// <summary>
    /// The callback runs first, then Game.currentEngine is reset to the instance engine before the
    /// room is loaded.
    /// </summary>
    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();
        if (callback != null)
        {
            callback();
        }
        Game.currentEngine = Game.instance.GetEngine();

        Loader.LoadRoom();
    }
    #endregion

    /// <summary>
    /// Puts the screen back on step 1 and blanks every text, so any value not filled later shows as
    /// "-".
    /// </summary>
    private void Default()
    {
        stepSkillsBox.SetActive(true);
        stepEconomicBox.SetActive(false);
        titleConcert.text = "-";
        nameConcertHall.text = "-";
        nameTypeConcert.text = "-";

        for (int i = 0; i < scoreMiniGameText.Length; i++)
        {
            scoreMiniGameText[i].text = "-";
        }
        totalScoreText.text = "-";
        chainText.text = "-";

        subsResultText.text = "-";
        resultTaquillaText.text = "-";
        preOrderResultText.text = "-";
        totalSellResultText.text = "-";
        expenseResultText.text = "-";
        ticketOfficeResultText.text = "-";
        merchandisingResultText.text = "-";
        totalResultText.text = "-";
    }

    /// <summary>
    /// Title and genre are filled only when Concierto.musicBand and its song exist; the hall name
    /// is left empty when there is no event.
    /// </summary>
    private void InitializeData()
    {
        evt = Game.instance.GetEngine().youtuber.GetFutureParty();
        concertData = ConcertDAO.GetConcertData(evt);

        if (Concierto.musicBand != null && Concierto.musicBand.song != null)
        {
            titleConcert.text = Concierto.musicBand.song.Name;
            if (evt != null)
            {
                nameConcertHall.text = evt.Name;
            }
            else
            {
                nameConcertHall.text = string.Empty;
            }
            nameTypeConcert.text = MusicLibraryDAO.getGenreName((MusicLibraryDAO.MusicSongGenre)(int)Concierto.musicBand.song.Id_genre);
        }

        // Label i shows entry i of getHitsAmount, so that result needs at least as many entries as
        // there are minigame labels.
        for (int i = 0; i < scoreMiniGameText.Length; i++)
        {
            scoreMiniGameText[i].text = ConcertDAO.getHitsAmount()[i].ToString();
        }

        var totalscore = ConcertDAO.getConcertScore();
        totalScoreText.text = LocaleManager.formatNumber(totalscore.ToString());
        chainText.text = ConcertDAO.getConcertMaxChain().ToString();
        // The concert mark is used directly as an index into listRankSprites, so the sprite order
        // must follow the mark values.
        resultRankImage.sprite = listRankSprites[(int)ConcertDAO.getConcertMark()];

        if (concertData != null)
        {
            // Anticipated sales are computed from the box-office count, and new subscribers are
            // computed from the sum of both.
            int ticketsSold = ConcertDAO.GetAmountTicketsSold(concertData);
            int ticketsSoldAnticipated = ConcertDAO.GetAmountAnticipatedTicketsSold(concertData, ticketsSold);

            //subs Calculations
            int newSubs = ConcertDAO.getNewSubscriptors(concertData,ticketsSold + ticketsSoldAnticipated);
            subsResultText.text = newSubs.ToString();

            //Sells Calculations
            resultTaquillaText.text = ticketsSold.ToString();
            preOrderResultText.text = ticketsSoldAnticipated.ToString();
            totalSellResultText.text = (ticketsSold + ticketsSoldAnticipated).ToString();

            //Incomes
            float expense = ConcertDAO.getMoneySpent(concertData);
            float ticketIncomes = ConcertDAO.getTicketEarnings(concertData,ticketsSoldAnticipated,ticketsSold);
            float merchandisingIncomes = ConcertDAO.getMerchandisingEarnings(concertData);
            // totalIncome is net: ticket plus merchandising minus expense, e.g. 500 + 200 − 300 =
            // 400, and this net figure is what totalResultText shows.
            float totalIncome = ticketIncomes + merchandisingIncomes - expense;

            Engine.Get().AddMoney((int)((totalIncome) + expense));

            //Channel 
            Channel channel = ChannelDAO.getChannel();
            ChannelDAO.IncreaseChannelSubscribers(channel, newSubs);
            ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.evento, 1);

            expenseResultText.text = LocaleManager.formatMoneyShortDigits(expense);
            ticketOfficeResultText.text = LocaleManager.formatMoneyShortDigits(ticketIncomes);
            merchandisingResultText.text = LocaleManager.formatMoneyShortDigits(merchandisingIncomes);
            totalResultText.text = LocaleManager.formatMoneyShortDigits(totalIncome);
        }
        else
        {
            Debug.LogError("hemos perdido la entrada!!!!!!!");
        }

        // The opening-act box is shown only when the concert data has an organizer id other than
        // -1.
        if(concertData != null && concertData.Id_organizer != -1)
        {
            teloneroBox.SetActive(true);
        }else
        {
            teloneroBox.SetActive(false);
        }
    }

    /// <summary>
    /// Switches from the skills step to the economic step; nothing is recalculated.
    /// </summary>
    public void Next()
    {
        stepSkillsBox.SetActive(false);
        stepEconomicBox.SetActive(true);
    }
}
