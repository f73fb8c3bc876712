using UnityEngine;
using UnityEngine.UI;
using DAO;

// Missing project class: UIDesafioCocinaResult, the result screen that DesafioCocina opens when the restaurant
// challenge ends: the score and its share of the maximum, the best combo, the mark, the rival's score when one took
// part, and what the challenge earns (DesafioDAO's income and new subscribers, paid when the screen opens). Closing it
// goes back to the house, as the concert's result screen does.
public class UIDesafioCocinaResult : UIGenericScreen
{
    public Text titleText;
    public Text scoreText;
    public Text percentText;
    public Text comboText;
    public Text markText;
    public GameObject rivalBox;
    public Text rivalScoreText;
    public Text moneyText;
    public Text subscribersText;

    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= ButtonClose;
    }

    public override void In(delegate_InFinished callback = null)
    {
        base.In();
        FillData();

        if (callback != null)
        {
            callback();
        }
        InputEventManager.OnCancel += ButtonClose;
    }

    /// <summary>
    /// The restaurant (0 to 2) is the one whose scene is loaded; its income and new subscribers are paid here.
    /// </summary>
    protected override void FillData()
    {
        Cocina_desafio_data desafio = DesafioCocina.desafioData;
        DAO.Event evt = Game.instance.GetEngine().youtuber.GetFutureParty();
        int restaurant = Loader.ActualScene - Loader.Escenario.Restaurante1;

        titleText.text = evt != null ? evt.Name : string.Empty;
        scoreText.text = LocaleManager.formatNumber(desafio.Puntuacion);
        percentText.text = LocaleManager.formatNumber(DesafioDAO.getDesafioScorePercentual(desafio)) + "%";
        comboText.text = desafio.Combo.ToString();
        markText.text = DesafioDAO.calculateDesafioMark((int)desafio.Puntuacion).ToString();
        rivalBox.SetActive(DesafioCocina.m_isThereRival);
        rivalScoreText.text = LocaleManager.formatNumber(desafio.Puntuacion_a_superar);

        float income = DesafioDAO.calculateDesafioIncome(restaurant, desafio);
        int newSubs = DesafioDAO.calculateNewSubscriptors(restaurant, desafio);
        Engine.Get().AddMoney((int)income);
        ChannelDAO.IncreaseChannelSubscribers(ChannelDAO.getChannel(), newSubs);
        moneyText.text = LocaleManager.formatMoneyShortDigits(income);
        subscribersText.text = LocaleManager.formatNumber(newSubs);
    }

    public void ButtonClose()
    {
        Out();
    }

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
}
