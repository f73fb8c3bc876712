/*
 * Provides the base timer and scoring loop for mini games. After Init, each StartNextRound begins
 * a countdown, and Update ticks it and calls CountDownUpdate. When the countdown reaches zero,
 * RealStartRound calls CountDownEnd, and GameUpdate then runs each frame until timeLeft reaches
 * zero and EndRound calls OnRoundEnd. EndGame is separate: it stops play, runs OnGameEnd and
 * reports totalPoints through gameEndedEvent. While the engine reports a pause, Update returns
 * early, freezing both timers.
 */
using UnityEngine;

public class MiniGameAbstract : MonoBehaviour {

	public delegate void GameEndedDelegate(float points);
	public GameEndedDelegate gameEndedEvent;
	public float countdownTime = 3.0f;

	public float TOTAL_TIME = 30;
	public int rounds = 3;

    protected bool countDownState = false;
	protected bool gameStarted = false;
	protected int Level = 0;
	protected float timeLeft;
	protected float countdownTimer = 3.0f;

	protected int actualRound = 0;
	protected float totalPoints = 0;
	protected float totalFails = 0;

    protected bool initialized = false;
    protected bool wasVisible = false;

    public virtual void Init(int level, GameEndedDelegate OnGameEnded)
	{
		Level = level;
		timeLeft = TOTAL_TIME;
		gameEndedEvent = OnGameEnded;
		initialized = true;
	}

    public void StartGame()
    {
    }

    public virtual void StartNextRound()
	{
        // The countdown sound is skipped when countdownTime is effectively zero.
        if (countdownTime > 0.01f)
            SoundManager.playSound("minigame_countdown");
		countdownTimer = countdownTime;
        countDownState = true;
        timeLeft = TOTAL_TIME;
        // gameStarted is set during the countdown too; Update checks countDownState first, so
        // GameUpdate waits until the countdown ends.
        gameStarted = true;
        actualRound++;

        // Starting a round closes an open tutorial popup by pressing its OK button.
        if (UIController.instance != null && UIController.instance.tutorial.popup.activeInHierarchy)
            UIController.instance.tutorial.ButtonPopupOK();
    }

    public void RealStartRound()
    {
		countDownState = false;
		CountDownEnd ();
	}

	public bool HasStarted()
	{
		return gameStarted;
	}

	public virtual float GetTimeLeft()
	{
		return timeLeft;
	}

	public virtual float GetRound()
	{
		return actualRound;
	}

	public virtual void AddPoints(float pts)
	{
		totalPoints += pts;
	}

	public virtual string GetPoints()
	{
        return LocaleManager.formatNumber(totalPoints, 0);
	}

	public virtual int GetFails()
	{
		return (int) totalFails;
	}

	/// <summary>
	/// Returns the raw point total, not a ratio.
	/// </summary>
	public virtual float GetPercentagePoints()
	{
		return totalPoints;
	}

	public virtual void CountDownEnd(){}
	public virtual void CountDownUpdate(){}
    public virtual void GameUpdate(){
        if (Game.instance != null && Game.instance.GetEngine() != null && Game.instance.GetEngine().game_paused) return;
        
    }
    public virtual void OnRoundEnd() {}
    public virtual void OnGameEnd() { }

    public virtual void Update()
	{
        if (Game.instance != null && Game.instance.GetEngine() != null && Game.instance.GetEngine().game_paused) return;

        if (countDownState) 
		{
			countdownTimer -= Time.deltaTime;
			CountDownUpdate ();
			if (countdownTimer <= 0) 
			{
				RealStartRound();
			}
		}
		else if (gameStarted) 
		{
			GameUpdate ();

			timeLeft -= Time.deltaTime;
			// Checked again because GameUpdate runs first and may already have cleared the flag by
			// ending play.
			if (gameStarted == true) 
				if (timeLeft <= 0) 
					EndRound ();
		}
	}

	public virtual void EndRound () 
    {
		gameStarted = false;
		timeLeft = 0;

        OnRoundEnd();
	}

	public void EndGame () 
	{
        // If the first player is in the arcade state, that action is cancelled, and the tutorial's
        // mini game objective is completed.
        if (Game.instance != null) {
            if (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Recreativa) {
                Game.instance.player[0].CancelCurrentAction(-1);
            }
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.MiniJuego);
        }
        gameStarted = false;
		timeLeft = 0;

        OnGameEnd();

        if (gameEndedEvent != null)
        {
            gameEndedEvent(totalPoints);
        }
    }
}
