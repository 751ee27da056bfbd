/*
 * Holds the game state, the scores and the ball pool, and coordinates the other singletons. Awake
 * creates 50 balls parked with zero gravity. scoreUp counts bricks toward a new ball. ScoreTextUp
 * keeps the displayed score, fires the analytics milestones and calls SpeedUp every 30 points.
 * GrowBalls and GrowBounce last 10 seconds, and a repeat pickup restarts the timer. GameOver
 * resets speed and ball settings at once, and ResetValues clears bricks and scores 2 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public static GameController instance;
    public GameStates gameState;
    public Text scoreText;
    public GameObject ball;
    public int score;
    /// <summary>
    /// Displayed score. score is the separate counter toward the next ball.
    /// </summary>
    public int scoreTextCount;
    public List<GameObject> ballsOnScreen = new List<GameObject>();
    public GameObject[] allBalls = new GameObject[50];
    /// <summary>
    /// Bricks needed for a new ball. SpeedUp raises it as speed grows, and ResetValues puts it back
    /// to 16.
    /// </summary>
    public int brickCountForBall = 16;
    public float bottomPoolPos = -16;
    public Vector2 ballPoolPosition = new Vector2(-20, -10);
    public FacebookManager facebookManager;
    bool below50 = true;
    bool below500 = true;

    private void Awake()
    {
        instance = this;
        for (int i = 0; i < allBalls.Length; i++)
        {
            allBalls[i] = Instantiate(ball, ballPoolPosition, transform.rotation);
            allBalls[i].GetComponent<Rigidbody2D>().gravityScale = 0;
        }
    }

    void Start()
    {
        Application.targetFrameRate = 60;
    }

    public void scoreUp()
    {
        score++;
        // Progress bar fraction: 8 of 16 shows the bar half full.
        UiManager.instance.progressTop.fillAmount = Mathf.Clamp((float)score / brickCountForBall, 0.0f, 1.0f);
        if (score == brickCountForBall)
        {
            facebookManager.LogBallChargeEvent();
            BallCreatorScript.instance.CreateBall();
            score = 0;
            UiManager.instance.progressForNewBall.localScale = new Vector2(0, 1);
            UiManager.instance.progressTop.fillAmount = 0;
        }
    }

    public void ScoreTextUp()
    {
        // Checked before the increment, so the first event fires on the 52nd point and the second
        // on the 502nd.
        if (below50 && scoreTextCount > 50)
        {
            facebookManager.LogCompletedTutorialEvent();
            below50 = false;
        }
        if (below500 && scoreTextCount > 500)
        {
            facebookManager.LogAchievedLevelEvent();
            below500 = false;
        }
        scoreTextCount++;
        scoreText.text = scoreTextCount.ToString();
        if (scoreTextCount % 30 == 0)
        {
            BrickCreatorScript.instance.SpeedUp();
        }

        if (scoreTextCount > UiManager.instance.bestScore)
        {
            UiManager.instance.bestScore = scoreTextCount;
        }
    }

    public void GrowBalls()
    {
        for (int i = 0; i < allBalls.Length; i++)
        {
            allBalls[i].transform.localScale = new Vector3(2, 2, 0);
        }
        // Stopping first restarts the 10-second timer when the power-up is picked up again.
        StopCoroutine("NormalSizeBalls");
        StartCoroutine("NormalSizeBalls");

    }

    IEnumerator NormalSizeBalls()
    {
        yield return new WaitForSeconds(10f);
        for (int i = 0; i < allBalls.Length; i++)
        {
            allBalls[i].transform.localScale = new Vector3(0.66f, 0.66f, 0);
        }
    }
    public void NormalBalls()
    {
        for (int i = 0; i < allBalls.Length; i++)
        {
            allBalls[i].transform.localScale = new Vector3(0.66f, 0.66f, 0);
        }
    }

    public void GrowBounce()
    {
        for (int i = 0; i < allBalls.Length; i++)
        {
            allBalls[i].GetComponent<BallScript>().velocityLimit = 37f;
        }
        // After 10 seconds the cap returns to 30, whatever value SpeedUp had raised it to.
        CancelInvoke("NormalBounce");
        Invoke("NormalBounce", 10f);
    }
    public void NormalBounce()
    {
        for (int i = 0; i < allBalls.Length; i++)
        {
            allBalls[i].GetComponent<BallScript>().velocityLimit = 30;
        }
    }

    public void GameOver()
    {
        gameState = GameStates.gameOver;
        NormalBalls();
        StopCoroutine("NormalSizeBalls");
        PlayerController.instance.CancelPowerUps();
        PlayerController.instance.disableGuns();
        PlayerController.instance.NormalPlayerSize();
        BallCreatorScript.instance.GameOver();
        BrickCreatorScript.instance.ballGravityScale = BrickCreatorScript.instance.ballGravityScaleDefault;
        BrickCreatorScript.instance.brickSpeed = -3;
        BrickCreatorScript.instance.velocityLimit = 30;
        BallCreatorScript.instance.pushPower = BallCreatorScript.instance.pushPowerDefault;
        // Bricks and score stay as they are until ResetValues runs 2 seconds later.
        Invoke("ResetValues", 2f);
    }

    private void ResetValues()
    {
        UiManager.instance.lastScore = scoreTextCount;
        scoreTextCount = 0;
        score = 0;
        scoreText.text = string.Empty;
        brickCountForBall = 16;
        BrickCreatorScript.instance.ClearBrics();
        BrickCreatorScript.instance.distance = 0;
        PlayerController.instance.transform.position = new Vector3(0, -5.5f, 0);
        UiManager.instance.GameOver();
        below50 = true;
        below500 = true;
        PlayerController.instance.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    void Update()
    {
        // Pressing B saves a screenshot.
        if (Input.GetKeyDown(KeyCode.B))
        {
            ScreenCapture.CaptureScreenshot("asdasdasdaaaa.png");
        }
    }
}
