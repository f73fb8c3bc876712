using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Missing project class: the space-invaders mini-game. Each wave is one row of enemies per squad,
/// moving sideways together and stepping down at the edges of the field; from the second wave a
/// boss (Enemy4) crosses on its own and drops a power-up when shot. Clearing a wave starts the
/// next, faster one; a hit on the ship costs a life and restarts the wave.
/// </summary>
public class MiniGameInvaders : MiniGameAbstract
{
    // Same side limits as the ship (MiniGameInvadersPlayer.MIN_POS/MAX_POS).
    const float MAX_X = 3.5f;
    const float ENEMY_SPACING = 0.8f;
    const float ROW_SPACING = 0.5f;
    const float FIRST_ROW_Y = 3f;
    const int ENEMIES_PER_ROW = 8;

    public MiniGameInvadersPlayer player;
    // Enemy prefabs indexed by MiniGameInvadersEnemy.EType.
    public MiniGameInvadersEnemy[] enemyPrefabs;
    // Power-up prefabs (objects tagged "powerUp" named Powerup1/Powerup2).
    public GameObject[] powerUpPrefabs;
    // HUD marks of the fast-fire and double-fire power-ups.
    public GameObject pu1;
    public GameObject pu2;
    public Text countdown;
    public Text textScore;
    public Text textTime;
    public GameObject[] goLifes;
    public PlayerSoundManager sound;

    int lifes;
    int wave;
    List<MiniGameInvadersEnemy> enemies = new List<MiniGameInvadersEnemy>();

    public override void Init(int level, GameEndedDelegate OnGameEnded)
    {
        base.Init(level, OnGameEnded);
        // Enemies and ship reach this game through MiniGameController.currentMiniGame.
        if (MiniGameController.currentMiniGame == null)
            MiniGameController.currentMiniGame = this;
        lifes = 3;
        wave = 0;
        totalPoints = 0;
        pu1.SetActive(false);
        pu2.SetActive(false);
        // The game starts itself: the countdown runs, then CountDownEnd launches the ship.
        StartNextRound();
    }

    public override void CountDownUpdate()
    {
        if (countdownTimer >= 1)
            countdown.text = "" + (int)Mathf.Floor(countdownTimer);
        else
            countdown.text = LocaleManager.getLiteral("_go_minigame");
    }

    public override void CountDownEnd()
    {
        countdown.gameObject.SetActive(false);
        player.StartGame();
        SpawnWave();
    }

    public override void GameUpdate()
    {
        base.GameUpdate();
        // A squad that reaches a side turns as a whole; the boss (squad -1) turns alone.
        for (int i = 0; i < enemies.Count; i++)
        {
            float x = enemies[i].transform.localPosition.x;
            if (x >= MAX_X || x <= -MAX_X)
                TurnSquad(enemies[i], x < 0);
        }
        textScore.text = totalPoints.ToString("0");
        textTime.text = timeLeft.ToString("00");
        for (int i = 0; i < goLifes.Length; i++)
            goLifes[i].SetActive(lifes > i);
    }

    void TurnSquad(MiniGameInvadersEnemy enemy, bool right)
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i] == enemy || (enemy.squad >= 0 && enemies[i].squad == enemy.squad))
                enemies[i].SetDir(right);
        }
    }

    void SpawnWave()
    {
        int squad = 0;
        for (int t = (int)MiniGameInvadersEnemy.EType.Enemy3; t >= (int)MiniGameInvadersEnemy.EType.Enemy1; t--, squad++)
        {
            for (int i = 0; i < ENEMIES_PER_ROW; i++)
            {
                Vector2 pos = new Vector2(-MAX_X + ENEMY_SPACING * (i + 1), FIRST_ROW_Y - ROW_SPACING * squad);
                SpawnEnemy((MiniGameInvadersEnemy.EType)t, squad % 2 == 0, pos, squad);
            }
        }
        if (wave > 0)
            SpawnEnemy(MiniGameInvadersEnemy.EType.Enemy4, Random.Range(0, 2) == 0, new Vector2(-MAX_X, FIRST_ROW_Y + ROW_SPACING), -1);
    }

    void SpawnEnemy(MiniGameInvadersEnemy.EType type, bool dir, Vector2 pos, int squad)
    {
        MiniGameInvadersEnemy enemy = Instantiate(enemyPrefabs[(int)type], transform);
        enemy.transform.localScale = Vector3.one;
        enemy.Init(dir, pos, wave, sound, squad);
        enemies.Add(enemy);
    }

    void ClearWave()
    {
        for (int i = 0; i < enemies.Count; i++)
            Destroy(enemies[i].gameObject);
        enemies.Clear();
    }

    /// <summary>
    /// Points by enemy type: 10, 20, 30 and 100 for the boss.
    /// </summary>
    public void KillEnemy(MiniGameInvadersEnemy enemy)
    {
        if (!enemies.Remove(enemy))
            return;
        sound.playSound("explosion");
        AddPartialPoints(enemy.type == MiniGameInvadersEnemy.EType.Enemy4 ? 100 : 10 * ((int)enemy.type + 1));
        if (enemy.type == MiniGameInvadersEnemy.EType.Enemy4)
        {
            GameObject pu = Instantiate(powerUpPrefabs[Random.Range(0, powerUpPrefabs.Length)], transform);
            pu.transform.position = enemy.transform.position;
            pu.transform.localScale = Vector3.one;
            pu.GetComponent<Rigidbody2D>().velocity = Vector2.down;
        }
        Destroy(enemy.gameObject);

        if (enemies.Count == 0)
        {
            wave++;
            SpawnWave();
        }
    }

    public void AddPartialPoints(int pts)
    {
        AddPoints(pts);
    }

    public int GetLifes()
    {
        return lifes;
    }

    /// <summary>
    /// The ship was hit: one life less and its power-ups are lost; the wave starts again, or the
    /// game ends with no lives left.
    /// </summary>
    public void RestartWave()
    {
        lifes--;
        pu1.SetActive(false);
        pu2.SetActive(false);
        ClearWave();
        if (lifes <= 0)
        {
            EndGame();
            return;
        }
        SpawnWave();
    }

    public override void OnRoundEnd()
    {
        EndGame();
    }

    public override void OnGameEnd()
    {
        ClearWave();
    }
}
