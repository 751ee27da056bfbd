/*
 * Applies a power-up's effect when the player touches it during play, then removes it; pickups
 * that fall below y = -19 are removed with no effect.
 */
using UnityEngine;

public class PowerUpScript : MonoBehaviour
{
    public PowerUpTypes type;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" && GameController.instance.gameState == GameStates.playing)
        {
            if (type == PowerUpTypes.newBall)
            {
                BallCreatorScript.instance.CreateBall();
            }
            else if (type == PowerUpTypes.splitBall)
            {
                // The count is read once, so any balls added to the list while splitting are not
                // split again in this pass.
                for (int count = GameController.instance.ballsOnScreen.Count, i = 0; i < count; i++)
                {
                    GameController.instance.ballsOnScreen[i].GetComponent<BallScript>().split();
                }
            }
            else if (type == PowerUpTypes.growPlayer)
            {
                PlayerController.instance.GrowPlayer();
            }
            else if (type == PowerUpTypes.gun)
            {
                PlayerController.instance.activateGuns();
            }
            else if (type == PowerUpTypes.bigball)
            {
                GameController.instance.GrowBalls();
            }
            Destroy(this.gameObject);
        }
    }
    void FixedUpdate()
    {
        // Checked in FixedUpdate, so a pickup the player misses is destroyed once it drops past
        // this height.
        if (transform.position.y < -19)
        {
            Destroy(this.gameObject);
        }
    }
}
public enum PowerUpTypes
{
    newBall,
    splitBall,
    growPlayer, gun,
    bigball
}
