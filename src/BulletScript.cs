/*
 * Moves a bullet up at 30 units per second and destroys it above y 15.5. On touching an active
 * plain brick while playing, it scores a point and pools that brick.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    private int tempScore = 0;
    void FixedUpdate()
    {
        this.transform.Translate(0, 30 * Time.deltaTime, 0);
        if (this.transform.position.y > 15.5f)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Brick" && GameController.instance.gameState == GameStates.playing)
        {
            if (collision.gameObject.GetComponent<BrickScript>().inPool)
            {
                return;
            }
            // A power-up brick is left as it is here, since its own trigger handler sees the
            // Bullet tag and releases the power-up. The bullet is used up either way.
            if (collision.gameObject.GetComponent<BrickScript>().powerUp == 0)
            {
                GameController.instance.ScoreTextUp();
                BrickCreatorScript.instance.AddBrickPool(collision.gameObject, "gun bullet");
                collision.gameObject.GetComponent<BrickScript>().inPool = true;
                collision.gameObject.GetComponent<BrickScript>().ColorSetup();
                collision.transform.position = new Vector2(22, 0);
            }
            Destroy(gameObject);
        }
    }
}
