/*
 * Player singleton that handles timed power-ups and the brick collision that ends the game.
 * GrowPlayer and activateGuns each last 10 seconds through a named coroutine that a repeat pickup
 * restarts. CancelPowerUps stops both timers, and GameOver restores size and guns directly. The
 * Reload button reloads the Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    public Button Reload;

    void Awake()
    {
        instance = this;
        Reload.onClick.AddListener(ReloadGame);
    }

    public void GrowPlayer()
    {
        transform.localScale = new Vector3(3.4f, 1, 1);
        StopCoroutine("SetNormalPlayerSize");
        StartCoroutine("SetNormalPlayerSize");
    }

    IEnumerator SetNormalPlayerSize()
    {
        yield return new WaitForSeconds(10f);
        this.transform.localScale = new Vector3(2.7f, 1, 1);
    }

    public void NormalPlayerSize()
    {
        transform.localScale = new Vector3(2.7f, 1, 1);
    }

    public void activateGuns()
    {
        // Children 1 and 2 are toggled as the guns, so their order in the hierarchy must stay as
        // it is.
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(true);
        StopCoroutine("DisableGuns");
        StartCoroutine("DisableGuns");
    }

    IEnumerator DisableGuns()
    {
        yield return new WaitForSeconds(10f);
        this.transform.GetChild(1).gameObject.SetActive(false);
        this.transform.GetChild(2).gameObject.SetActive(false);
    }

    public void disableGuns()
    {
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
    }

    public void CancelPowerUps()
    {
        StopCoroutine("SetNormalPlayerSize");
        StopCoroutine("DisableGuns");
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Brick" && GameController.instance.gameState == GameStates.playing)
        {
            // The game ends only for a brick less than 1 unit above the player that overlaps it
            // horizontally by more than 0.05, with localScale.x used as width. With player width
            // 2.7 and a brick of x-scale 1 the limit is 1.8, so a centre offset of 1.7 ends the
            // game and 1.9 does not.
            if (this.transform.position.y < collision.transform.position.y)
            {
                if ((collision.transform.position.y - this.transform.position.y) < 1)
                {
                    if (Mathf.Abs(this.transform.position.x - collision.transform.position.x) < ((this.transform.localScale.x + collision.transform.localScale.x) / 2) - 0.05f)
                    {
                        UiManager.instance.PlayGameOverParticle(instance.transform.position);
                        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.25f);
                        UiManager.instance.progressForNewBall.localScale = new Vector2(0, 1);
                        UiManager.instance.progressTop.fillAmount = 0;
                        GameController.instance.GameOver();
                    }
                }
            }
        }
    }

    void ReloadGame()
    {
        SceneManager.LoadScene("Main");
    }
}
