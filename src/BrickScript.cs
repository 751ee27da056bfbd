/*
 * Per-brick behaviour. While the game is playing, a brick outside the pool falls at speed. It
 * returns itself to BrickCreatorScript's pool when it drops below y -19 or releases its power-up.
 * A power-up brick touched by a ball or bullet spawns a prefab from powerUpsArray and launches it
 * upward.
 */
using UnityEngine;

public class BrickScript : MonoBehaviour
{
    public bool inPool;
    public bool lastone;
    /// <summary>
    /// A value of 2 marks a two-hit brick from CreatePattern; it drops back to 1 when the brick
    /// returns to the pool.
    /// </summary>
    public int hp = 1;
    public SpriteRenderer _renderer;
    public GameObject doubleSprite;
    public float speed = -3.0f;
    /// <summary>
    /// 0 means none. Values 1 to 6 pick the colour in ColorSetup and the prefab
    /// powerUpsArray[powerUp - 1] in PushPowerUp.
    /// </summary>
    public int powerUp;
    private bool trigger;
    private Color color;
    public GameObject[] powerUpsArray = new GameObject[6];

    void Awake()
    {
        trigger = GetComponent<BoxCollider2D>().isTrigger;
        _renderer = GetComponent<SpriteRenderer>();
        color = _renderer.color;
    }

    void Start()
    {
        ColorSetup();
    }

    void FixedUpdate()
    {
        if (GameController.instance.gameState != GameStates.playing)
            return;
        // Once the formation's last brick passes y 16, the spawner may place the next one.
        if (lastone)
        {
            if (this.transform.position.y < 16)
            {
                BrickCreatorScript.instance.go = true;
                lastone = false;
            }
        }
        if (!inPool)
        {
            this.transform.Translate(0, speed * Time.deltaTime, 0);
        }
        // A brick that leaves the bottom is recycled. A two-hit brick first becomes a plain
        // trigger again. The brick is then parked at (22, 0) and pooled, and AddBrickPool's inPool
        // flag stops its movement.
        if (this.transform.position.y < -19)
        {
            if (hp > 1)
            {
                GetComponent<BoxCollider2D>().isTrigger = true;
                _renderer.color = Color.white;
                hp = 1;
            }
            this.transform.position = new Vector2(22f, 0);
            BrickCreatorScript.instance.AddBrickPool(this.gameObject, "our screen");
            powerUp = 0;
            ColorSetup();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameController.instance.gameState != GameStates.playing)
            return;
        if (powerUp != 0)
        {
            if (collision.gameObject.tag == "Ball" || collision.gameObject.tag == "Bullet")
            {
                PushPowerUp();
            }
        }
    }

    /// <summary>
    /// Applies an upward force of 40 * (16 - y) for one step, so lower bricks launch harder. At y
    /// 10 the force is 240; at y -10 it is 1040.
    /// </summary>
    void pushPower(GameObject go)
    {
        Vector2 power;
        power.x = 0;
        if (this.transform.position.y < 0)
        {
            power.y = 16 - this.transform.position.y;
        }
        else
        {
            power.y = 16 - this.transform.position.y;
        }
        go.GetComponent<Rigidbody2D>().AddForce(power * 40, ForceMode2D.Force);
    }

    /// <summary>
    /// A value outside 0 to 6 leaves the colour unchanged.
    /// </summary>
    public void ColorSetup()
    {
        if (powerUp == 0)
        {
            _renderer.color = Color.white;
        }

        if (powerUp == 1)
        {
            _renderer.color = Color.green;
        }

        if (powerUp == 2)
        {
            _renderer.color = Color.blue;
        }

        if (powerUp == 3)
        {
            _renderer.color = Color.yellow;
        }

        if (powerUp == 4)
        {
            _renderer.color = Color.red;
        }

        if (powerUp == 5)
        {
            _renderer.color = new Color(1, 0, 1);
        }

        if (powerUp == 6)
        {
            _renderer.color = new Color(0, 1, 1);
        }
    }

    public void PushPowerUp()
    {
        if (powerUp == 1)
        {
            GameObject powerup = Instantiate(powerUpsArray[0], this.transform.position, this.transform.rotation);
            pushPower(powerup);
        }

        if (powerUp == 2)
        {
            GameObject powerup = Instantiate(powerUpsArray[1], this.transform.position, this.transform.rotation);
            pushPower(powerup);
        }

        if (powerUp == 3)
        {
            GameObject powerup = Instantiate(powerUpsArray[2], this.transform.position, this.transform.rotation);
            pushPower(powerup);
        }

        if (powerUp == 4)
        {
            GameObject powerup = Instantiate(powerUpsArray[3], this.transform.position, this.transform.rotation);
            pushPower(powerup);
        }

        if (powerUp == 5)
        {
            GameObject powerup = Instantiate(powerUpsArray[4], this.transform.position, this.transform.rotation);
            pushPower(powerup);
        }
        if (powerUp == 6)
        {
            GameObject powerup = Instantiate(powerUpsArray[5], this.transform.position, this.transform.rotation);
            pushPower(powerup);
        }
        // After spawning, the brick is pooled and loses its power-up, so each power-up fires once.
        BrickCreatorScript.instance.AddBrickPool(this.gameObject, "powerup");
        this.transform.position = new Vector2(22, 0);
        powerUp = 0;
        ColorSetup();
    }
}
