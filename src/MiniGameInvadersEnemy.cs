/*
 * Drives one invader. Init sets its horizontal speed from the wave number and its type, and SetDir
 * reverses it and drops it a row. Update freezes it while the engine is paused and fires at random
 * intervals, either straight down or aimed at the current game's player. Init must run before
 * Update, Stop or SetDir, since it is where the Rigidbody2D is fetched.
 */
using UnityEngine;

public class MiniGameInvadersEnemy : MonoBehaviour
{
    public enum EType { Enemy1, Enemy2, Enemy3, Enemy4 }

    public Transform srcFire;
    public int squad = 0;    
    bool dir = false;
    const float DIST_DOWN = 0.25f;
    const float VELOCITY = 1f;
    const float VEL_FIRE = 3f;
    const float TIME_OF_FIRE = 3f;
    const float INC_VEL_WAVE = 0.2f;
    public EType type;
    public GameObject prefabFire;
    new Rigidbody2D rigid;
    float nextFire = 0;
    bool stopped = false;
    float vel;
    Vector2 lastVel;
    PlayerSoundManager sound;

	void Start ()
    {
        
	}

    void Update()
    {
        if(Game.instance != null && Game.instance.GetEngine() != null)
        {
            if(Game.instance.GetEngine().game_paused || Game.instance.GetEngine().isTimePaused)
            {
                Stop();
                return;
            }
        }

        // Resuming after a pause: Stop saved the velocity in lastVel and zeroed it, so it is
        // restored here only if nothing else has moved the body meanwhile.
        if (stopped && rigid.velocity == Vector2.zero)
        {
            rigid.velocity = lastVel;
        }
        stopped = false;
        if (stopped)
        {
            return;
        }
        // nextFire starts at 0, so the first pass only schedules a shot; after that one shot is
        // fired every 2 to 5 seconds, picked at random each time.
        if(nextFire < Time.time)
        {
            if(nextFire != 0) Fire();
            nextFire = Time.time + Random.Range(2f, 5f);
        }

    }

    public void Init(bool _dir, Vector2 pos, int _wave, PlayerSoundManager s, int _squad = -1)
    {
        rigid = GetComponent<Rigidbody2D>();
        transform.localPosition = pos;
        dir = _dir;
        squad = _squad;
        // Speed grows by 20% per wave: wave 3 gives 1 * (1 + 3 * 0.2) = 1.6, and an Enemy4 doubles
        // that to 3.2.
        vel = VELOCITY * (1 + (_wave * INC_VEL_WAVE));
        if (type == EType.Enemy4) vel *= 2;
        if (dir)
            rigid.velocity = new Vector2(vel, 0);
        else
            rigid.velocity = new Vector2(-vel, 0);
        sound = s;

        if (type == EType.Enemy4)
        {
            sound.playSound("boss_appear");
        }

    }

    public void SetDir(bool _dir)
    {
        // Only a real change of direction reverses the velocity and lowers the enemy by DIST_DOWN,
        // so repeated calls with the same value do nothing.
        if (dir != _dir)
        {
            dir = !dir;
            if (dir)
                rigid.velocity = new Vector2(vel, 0);
            else
                rigid.velocity = new Vector2(-vel, 0);
            transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y - DIST_DOWN);
        }
    }

    public void Stop()
    {
        // The guard keeps a second Stop from overwriting lastVel with the zero velocity set here.
        if (!stopped)
        {
            lastVel = rigid.velocity;
            stopped = true;
            rigid.velocity = Vector2.zero;
        }
    }

    void Fire()
    {
        if (type == EType.Enemy2)
        {
            var fire = Instantiate(prefabFire, srcFire.position, Quaternion.identity);
            fire.transform.SetParent((MiniGameController.currentMiniGame as MiniGameInvaders).transform, true);
            fire.transform.localScale = Vector3.one;
            Rigidbody2D r = fire.GetComponent<Rigidbody2D>();
            r.velocity = new Vector2(0, -VEL_FIRE);
        }
        else if(type == EType.Enemy3 || type == EType.Enemy4)
        {
            MiniGameInvaders g = MiniGameController.currentMiniGame as MiniGameInvaders;
            if (g != null)
            {
                // Aim is taken from the player's position at the moment of firing; the shot does
                // not follow the player afterwards.
                Vector3 dirAngles = g.player.transform.position - transform.position;
                var fire = Instantiate(prefabFire, srcFire.position, Quaternion.identity);
                fire.transform.SetParent((MiniGameController.currentMiniGame as MiniGameInvaders).transform, true);
                fire.transform.localScale = Vector3.one;
				// Enemy4 also turns the projectile so its up axis points along the shot.
				if (type == EType.Enemy4)
				    fire.transform.up = dirAngles;
                Rigidbody2D r = fire.GetComponent<Rigidbody2D>();
                r.velocity = (Vector2)dirAngles.normalized * VEL_FIRE;
            }           
        }

        if(type == EType.Enemy1)
        {
            sound.playSound("enemy_laser1");
        }
        else if(type == EType.Enemy2)
        {
            sound.playSound("enemy_laser2");
        }
        else if (type == EType.Enemy3)
        {
            sound.playSound("enemy_laser3");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A hit by a playerFire collider hands this enemy to the game's KillEnemy and removes the
        // projectile.
        if (other.CompareTag("playerFire"))
        {
            (MiniGameController.currentMiniGame as MiniGameInvaders).KillEnemy(this);
            Destroy(other.gameObject);
        }
    }
}
