/*
 * Runs the physics rules for one ball. While the game is playing and the ball is out of the pool,
 * FixedUpdate damps speed and sends a ball that drops below y = -26 back to the pool. When that
 * empties ballsOnScreen, it calls GameController.GameOver. A solid collision with a brick costs
 * the brick one hp. Once hp is under 2, the brick becomes a trigger, so the next hit goes through
 * OnTriggerEnter2D and removes it. Touching the "Player" collider relaunches the ball at an angle
 * set by where it hit. split launches a pooled ball as a mirror copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallScript : MonoBehaviour
{
    public GameObject ball;
    private Vector2 velo;
    private Bounds bounds;
    public Rigidbody2D rigi;
    public float velocityLimit = 30f;
    public float pushPower = 2000f;
    public bool inPool = true;

    private void Awake()
    {
        rigi = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        if (GameController.instance.gameState != GameStates.playing || inPool) return;
        // Each step over the limit divides both components by 1.3; a velocity of (0, 39) becomes
        // (0, 30) and is then left alone.
        if (Mathf.Abs(rigi.velocity.x) > velocityLimit || Mathf.Abs(rigi.velocity.y) > velocityLimit)
        {
            rigi.velocity = rigi.velocity / 1.3f;
        }
        if (transform.position.y < -26f)
        {
            BallCreatorScript.instance.AddBallPool(gameObject);
            rigi.velocity = Vector2.zero;
            rigi.gravityScale = 0;
            GameController.instance.ballsOnScreen.Remove(gameObject);
            if (GameController.instance.ballsOnScreen.Count == 0)
            {
                GameController.instance.GameOver();
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (GameController.instance.gameState != GameStates.playing)
            return;
        if (collision.gameObject.tag == "Brick")
        {
            var brickScript = collision.gameObject.GetComponent<BrickScript>();
            brickScript.hp -= 1;
            GameController.instance.scoreUp();
            GameController.instance.ScoreTextUp();

            // With hp 2, one hit leaves hp 1, so the collider turns into a trigger without bounce
            // material. Later contacts pass through and reach OnTriggerEnter2D.
            if (brickScript.hp < 2)
            {
                collision.gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
                collision.gameObject.GetComponent<BoxCollider2D>().sharedMaterial = null;
                brickScript.doubleSprite.SetActive(false);
            }
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameController.instance.gameState != GameStates.playing)
        {
            return;
        }
        if (collision.gameObject.tag == "Brick")
        {
            var brickScript = collision.gameObject.GetComponent<BrickScript>();
            // Only a ball out of the pool can destroy a brick, and only a brick with powerUp 0.
            if (brickScript.hp <= 1 && brickScript.powerUp == 0 && inPool == false)
            {  // 파워 업 체크
                GameController.instance.scoreUp();
                GameController.instance.ScoreTextUp();
                UiManager.instance.PlayDestroyParticle(collision.transform.position, brickScript._renderer.color);
                BrickCreatorScript.instance.AddBrickPool(collision.gameObject, "normal explode");
                brickScript.ColorSetup();
                collision.transform.position = new Vector2(22, 0);
            }
        }

        if (collision.gameObject.tag == "Player")
        {
            // Velocity is cleared first so the bounce force is not added to the incoming motion.
            rigi.velocity = Vector2.zero;
            bounds = collision.bounds;
            Vector2 closestPoint = bounds.ClosestPoint(transform.position);
            // This is the horizontal offset of the contact point from the paddle's centre.
            float playerPosX = closestPoint.x - collision.gameObject.transform.position.x;
            // An exact centre hit gets 0.01, so the bounce still has a slight tilt. Offsets within
            // ±0.1 are tripled: 0.05 becomes 0.15.
            if (playerPosX == 0)
            {
                playerPosX = 0.01f;
            }
            else if (playerPosX < 0.1f && playerPosX > -0.1f)
            {
                playerPosX *= 3;
            }
            // The offset 0.15 gives (0.12, 1), which is normalized and scaled by pushPower, so
            // hits farther from the centre leave at wider angles.
            velo.x = playerPosX * 0.8f;
            velo.y = 1;
            rigi.AddForce(velo.normalized * pushPower, ForceMode2D.Force);
        }
    }
    public void split()
    {
        // An empty pool means no split: the method only logs and returns.
        if (BallCreatorScript.instance.ballPool.Count <= 0)
        {
            Debug.Log("0000000");
            return;
        }
        // This local copy hides the velo field, so the paddle bounce state is untouched.
        Vector2 velo = rigi.velocity;

        // Mirroring x sends the new ball away at the same speed on the opposite horizontal side.
        velo.x = -velo.x;

        BallCreatorScript.instance.ballPool[0].GetComponent<Rigidbody2D>().velocity = velo;
        BallCreatorScript.instance.ballPool[0].GetComponent<Rigidbody2D>().gravityScale = BrickCreatorScript.instance.ballGravityScale;
        BallCreatorScript.instance.ballPool[0].transform.position = transform.position;


        // The new ball is listed on screen before it leaves the pool, matching the order used in
        // CreateBall.
        GameController.instance.ballsOnScreen.Add(BallCreatorScript.instance.ballPool[0]);
        BallCreatorScript.instance.RemoveBallPool(0);
    }
}
