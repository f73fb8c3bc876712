/*
 * Controls the player's ship in the invaders minigame from minigame input events. OnNavigate and
 * OnAction only set flags, and FixedUpdate turns them into horizontal movement within local x -3.5
 * to 3.5 and into shots. OnEnable subscribes to those events, hands this instance to every
 * MinigameSpaceInvadersHandler found and hides the UI user info panel; OnDisable undoes the
 * subscriptions and shows the panel again. StartGame sets the shot speed and clears power-ups,
 * which collisions grant or take away.
 */
using UnityEngine;

public class MiniGameInvadersPlayer : MonoBehaviour
{
    const float VELOCITY = 3.5f;
    const float FIRE_VEL = 3f;
    const float MIN_POS = -3.5f;
    const float MAX_POS = 3.5f;
    const float TIME_OF_FIRE = 0.5f;
    [HideInInspector]
    public Rigidbody2D rigid;
    public GameObject prefabFire;
    public Transform srcSimpleFire;
    public Transform[] srcDoubleFire;
    bool left = false;
    bool right = false;
    bool fire = false;
    bool fired = false;
    float vel;
    float last_shoot;
    public bool puDoubleFire;
    public bool puFastFire;
    public PlayerSoundManager sound;
    public bool Right { get => right; set => right = value; }
    public bool Left { get => left; set => left = value; }
    public bool Fire_ { get => fire; set => fire = value; }
    public bool Fired { get => fired; set => fired = value; }

    void OnEnable()
    {
        InputEventManager.OnNavigateMinigame += OnNavigate;
        InputEventManager.OnPressMinigame += OnAction;
        // FindObjectsOfType returns active handlers only, so each one present when the ship is
        // enabled gets this instance.
        MinigameSpaceInvadersHandler[] handler = FindObjectsOfType<MinigameSpaceInvadersHandler>();
        foreach(MinigameSpaceInvadersHandler player in handler)
        {
            if (player == null)
            {
                Debug.Log("minigameSpaceInvadersHandler null in " + this.name);
                continue;
            }

            player.SetMinigameInvadersPlayer(this);
        }

        if(UIController.instance.uiGame.userInfo != null)
            UIController.instance.uiGame.userInfo.gameObject.SetActive(false);
        else
            Debug.LogError("UIController.instance.uiGame.userInfo NULL");
    }

    void OnDisable()
    {
        InputEventManager.OnNavigateMinigame -= OnNavigate;
        InputEventManager.OnPressMinigame -= OnAction;
        if (UIController.instance.uiGame.userInfo != null)
            UIController.instance.uiGame.userInfo.gameObject.SetActive(true);
    }

    void OnNavigate(float _up, float _down, float _left, float _right)
    {
        left = _left > 0;
        right = _right > 0;
    }

    void OnAction()
    {
        fire = true;
    }

    // Use this for initialization
    void Start ()
    {
        rigid = GetComponent<Rigidbody2D>();
	}

    void FixedUpdate()
    {
        MiniGameInvaders inv = MiniGameController.currentMiniGame as MiniGameInvaders;
        if (inv == null) return;
        // Once time or lives run out the ship is held still and no longer moves or fires.
        if (inv.GetTimeLeft() <= 0 || inv.GetLifes() <= 0)
        {
            rigid.velocity = Vector2.zero;
            return;
        }

        // Pressing both directions cancels out, and at either limit the ship stops rather than
        // being pushed past it.
        if (left && !right)
        {
            if (transform.localPosition.x > MIN_POS)
                rigid.velocity = Vector2.left * VELOCITY;
            else
                rigid.velocity = Vector2.zero;
        }
        else if (!left && right)
        {
            if(transform.localPosition.x < MAX_POS)
                rigid.velocity = Vector2.right * VELOCITY;
            else
                rigid.velocity = Vector2.zero;
        }
        else
            rigid.velocity = Vector2.zero;
        if(fire)
        {
            Fire();
        }

        // The direction flags are cleared every physics step, so movement continues only while
        // navigation events keep setting them.
        left = right = false;
    }

    void Fire()
    {
        // A press during the 0.5 s cooldown is kept, not dropped, because fire stays true until a
        // shot goes out: after a shot at t = 10.0, a press at 10.3 fires on the first step at or
        // after 10.5.
        if (last_shoot + TIME_OF_FIRE > Time.time) return;
        fire = false;
        last_shoot = Time.time;

        if (puDoubleFire)
        {
            foreach(Transform s in srcDoubleFire)
            {
                var fire = Instantiate(prefabFire, s.position, Quaternion.identity) as GameObject;
                fire.transform.SetParent((MiniGameController.currentMiniGame as MiniGameInvaders).transform, true);
                fire.transform.localScale = Vector3.one;
                Rigidbody2D r = fire.GetComponent<Rigidbody2D>();
                // Fast fire doubles the shot speed, from 3 to 6 after StartGame; double fire
                // spawns one shot per transform in srcDoubleFire.
                r.velocity = new Vector2(0, puFastFire ? 2 * vel: vel);
            }
        }
        else
        {
            var fire = Instantiate(prefabFire, srcSimpleFire.position, Quaternion.identity) as GameObject;
            fire.transform.SetParent((MiniGameController.currentMiniGame as MiniGameInvaders).transform, true);
            fire.transform.localScale = Vector3.one;
            Rigidbody2D r = fire.GetComponent<Rigidbody2D>();
            r.velocity = new Vector2(0, puFastFire ? 2 * vel : vel);
        }
        sound.playSound("player_laser");
    }

    public void StartGame()
    {
        gameObject.SetActive(true);
        vel = FIRE_VEL;
        puDoubleFire = false;
        puFastFire = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Wall contact only stops the ship; the name check comes first, so a wall is handled here
        // whatever its tag.
        if (other.name.Contains("Wall"))
        {
            rigid.velocity = Vector2.zero;
        }
        else if (other.CompareTag("powerUp"))
        {
            sound.playSound("powerup");
            (MiniGameController.currentMiniGame as MiniGameInvaders).AddPartialPoints(10);
            // Any power-up is worth 10 partial points; its name selects the effect and which HUD
            // indicator to show.
            if (other.name.Contains("Powerup1"))
            {
                puFastFire = true;
                (MiniGameController.currentMiniGame as MiniGameInvaders).pu1.SetActive(true);
            }
            else if (other.name.Contains("Powerup2"))
            {
                puDoubleFire = true;
                (MiniGameController.currentMiniGame as MiniGameInvaders).pu2.SetActive(true);
            }
            Destroy(other.gameObject);
        }
        else if(!other.CompareTag("playerFire"))
        {
            // Anything else except the player's own shots counts as a hit: the ship loses both
            // power-ups and the game restarts the wave.
            sound.playSound("player_explosion");
            puDoubleFire = false;
            puFastFire = false;
            (MiniGameController.currentMiniGame as MiniGameInvaders).RestartWave();
        }
    }

}
