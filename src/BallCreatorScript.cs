/*
 * Keeps a pool of idle balls and launches them into play. Awake publishes the static instance,
 * which BallScript uses to return and fetch balls. Start fills the pool from
 * GameController.allBalls. CreateBall and BallScript.split take ballPool[0] and move it to
 * GameController.ballsOnScreen. Fallen balls and GameOver put balls back through AddBallPool,
 * which parks them, stops them and marks them inPool.
 */
using System.Collections.Generic;
using UnityEngine;

public class BallCreatorScript : MonoBehaviour
{
    public static BallCreatorScript instance;
    public GameObject ballToCreate;
    Vector2 powerVector;
    public List<GameObject> ballPool = new List<GameObject>();
    public float pushPowerDefault = 1700.0f;
    /// <summary>
    /// Start overwrites this with pushPowerDefault, so 1700 is the launch force unless the
    /// inspector changes the default.
    /// </summary>
    public float pushPower = 2000.0f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        pushPower = pushPowerDefault;
        StartBall();
    }

    public void CreateBall() // 여기에 있는 부분이 메인 게임 루프에서 생성되는 부분
    {
        // With an empty pool no ball is launched and nothing is logged.
        if (ballPool.Count <= 0)
        {
            return;
        }
        // The loop body runs a single time, so one ball per call.
        for (int i = 0; i < 1; i++)
        {
            float x = Random.Range(0.01f, 0.05f);   // 알에서 공생성 x,y값 정해서 그 방향대로 날리게끔 작성 
            // The integer Random.Range(1, 3) returns 1 or 2, so the horizontal sign flips half the
            // time.
            if (Random.Range(1, 3) == 2)
            {
                x = -x;
            }
            // The direction is almost straight up; for x = 0.03 it normalizes to about (0.03,
            // 0.9996) before being scaled by pushPower.
            powerVector.Set(x, 1);
            ballPool[0].transform.position = transform.position;
            ballPool[0].GetComponent<Rigidbody2D>().gravityScale = BrickCreatorScript.instance.ballGravityScale;
            ballPool[0].GetComponent<Rigidbody2D>().AddForce(powerVector.normalized * pushPower, ForceMode2D.Force);
            GameController.instance.ballsOnScreen.Add(ballPool[0]);
            RemoveBallPool(0);
        }

    }

    public void StartBall()
    {

        for (int i = 0; i < GameController.instance.allBalls.Length; i++)
        {
            AddBallPool(GameController.instance.allBalls[i]);
        }
    }
    public void GameOver()
    {
        // Every on-screen ball is reset and pooled before the list is cleared, so the indices stay
        // valid during the loop.
        for (int i = 0; i < GameController.instance.ballsOnScreen.Count; i++)
        {
            GameController.instance.ballsOnScreen[i].GetComponent<BallScript>().pushPower = 2000;
            GameController.instance.ballsOnScreen[i].GetComponent<BallScript>().velocityLimit = 30;
            AddBallPool(GameController.instance.ballsOnScreen[i]);
            GameController.instance.ballsOnScreen[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GameController.instance.ballsOnScreen[i].GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        GameController.instance.ballsOnScreen.Clear();
        // This pass also covers balls already in the pool, so every ball ends with the default
        // push power, limit 30 and no motion.
        for (int i = 0; i < ballPool.Count; i++)
        {

            ballPool[i].GetComponent<BallScript>().pushPower = 2000;
            ballPool[i].GetComponent<BallScript>().velocityLimit = 30;
            ballPool[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            ballPool[i].GetComponent<Rigidbody2D>().gravityScale = 0;


        }
    }
    public void AddBallPool(GameObject poolBall)
    {
        poolBall.transform.position = GameController.instance.ballPoolPosition;
        ballPool.Add(poolBall);
        var ballScript = poolBall.GetComponent<BallScript>();
        ballScript.rigi.velocity = Vector2.zero;
        ballScript.rigi.gravityScale = 0;
        // The flag makes BallScript.FixedUpdate and its brick trigger ignore this ball.
        ballScript.inPool = true;

    }
    public void RemoveBallPool(int index)
    {
        ballPool[0].GetComponent<BallScript>().inPool = false;
        ballPool.RemoveAt(index);
    }
}
