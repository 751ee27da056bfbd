/*
 * Spawns falling brick formations from a fixed set of 100 pooled bricks and sets the game's speed
 * curve. Start builds six 5x5 masks and instantiates every brick into brickPool. FixedUpdate then
 * spawns formations one at a time through the go flag. CreatePattern moves bricks from brickPool
 * to activeBrickList, and AddBrickPool or ClearBrics move them back. SpeedUp, called from
 * GameController every 30 points, makes every brick faster and gives the balls stronger settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BrickCreatorScript : MonoBehaviour
{
    public static BrickCreatorScript instance;
    public bool go;
    public bool create = true;
    public GameObject brickForCreate;
    public List<GameObject> brickPool = new List<GameObject>();
    public Text speedText;
    public Button speedUp;
    public Button speedDown;
    /// <summary>
    /// Grows by 30 per physics step at speed -3, because FixedUpdate subtracts (int)(brickSpeed *
    /// 10) from it while playing.
    /// </summary>
    public double distance;
    public bool[,] pattern = new bool[5, 5];
    public bool[,] pattern1 = new bool[5, 5];
    public bool[,] pattern2 = new bool[5, 5];
    public bool[,] pattern3 = new bool[5, 5];
    public bool[,] pattern4 = new bool[5, 5];
    public bool[,] pattern5 = new bool[5, 5];
    public bool[,,] patterns = new bool[6, 5, 5];
    public float ballGravityScaleDefault = 2.2f;
    public float ballGravityScale = 2;
    public float brickSpeed = -3.0f;
    public float velocityLimit = 30;
    public PhysicsMaterial2D bounce;
    public List<Color> birckColors;
    public Transform playerTransform;
    /// <summary>
    /// Holds only the formation being built, so the double-brick, power-up and lastone picks all
    /// land inside it.
    /// </summary>
    private List<GameObject> brickList = new List<GameObject>();
    public List<GameObject> activeBrickList = new List<GameObject>();
    /// <summary>
    /// Every brick, pooled or active, so SpeedUp and ClearBrics can set the speed on all of them.
    /// </summary>
    private GameObject[] allBricks = new GameObject[100];
    private float power = 1;
    private float pushPower = 1;
    private double limitForSpeedUp = 10000;
    int highestBrickTotal = 100;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ballGravityScale = ballGravityScaleDefault;
        playerTransform = PlayerController.instance.transform;
        this.transform.position = new Vector2(22, 0);
        // The masks and the pool must exist before go lets FixedUpdate spawn.
        Assignment();
        CreateAllBricks();
        go = true;
    }

    void FixedUpdate()
    {
        UiManager.instance.speedtxt.text = brickSpeed.ToString();
        if (go && GameController.instance.gameState == GameStates.playing && brickPool.Count >= 25)
        {
            // Only one pattern is spawned per go flag; the last brick of that pattern sets go
            // again once it falls below y 16. It waits until the pool holds a full 5x5 pattern.
            CreatePattern(UnityEngine.Random.Range(0, 6), patterns);
            go = false;
        }

        if (GameController.instance.gameState == GameStates.playing)
        {
            distance -= (int)(brickSpeed * 10);

            if (distance > limitForSpeedUp)
            {
                limitForSpeedUp += 10000;
            }
        }
    }

    /// <summary>
    /// The spawner transform acts as a cursor. It starts at (-7.2, 30) and steps 3.6 right per
    /// cell, whether or not a brick is placed, so false cells leave gaps. After five cells it moves
    /// back 18 and down 1.1. Columns land at x -7.2, -3.6, 0, 3.6 and 7.2, and rows at y 30, 28.9,
    /// 27.8, 26.7 and 25.6.
    /// </summary>
    public void CreatePattern(int patternNumber, bool[,,] patternMatrix)
    {
        Color renk = birckColors[UnityEngine.Random.Range(0, birckColors.Count)];
        this.transform.position = new Vector2(-7.2f, 30);
        for (int j = 0; j < 5; j++)
        {
            for (int i = 0; i < 5; i++)
            {
                if (patternMatrix[patternNumber, j, i])
                {
                    if (brickPool.Count <= 0)
                    {
                        Debug.LogWarning("brickPool 0000");
                    }
                    brickPool[0].transform.position = this.transform.position;
                    BrickScript brs = brickPool[0].GetComponent<BrickScript>();
                    brs.inPool = false;
                    brs._renderer.color = renk;
                    brs.doubleSprite.SetActive(false);
                    brs.hp = 1;
                    brs.powerUp = 0;
                    brickPool[0].GetComponent<BoxCollider2D>().isTrigger = true;
                    brickPool[0].GetComponent<BoxCollider2D>().sharedMaterial = null;
                    brickList.Add(brickPool[0]);
                    activeBrickList.Add(brickPool[0]);
                    brickPool.RemoveAt(0);
                }

                this.transform.position = this.transform.position + new Vector3(3.6f, 0);
            }
            this.transform.position = this.transform.position + new Vector3(-18, -1.1f);
        }

        // Two independent rolls over 0..100. The first passes 70 times in 101. The second passes
        // below -brickSpeed * 20, which is 60 in 101 at speed -3 and every roll once that product
        // exceeds 100. At -3 that makes roughly a 41% chance of one two-hit brick per formation.
        if (UnityEngine.Random.Range(0, 101) < 70 && UnityEngine.Random.Range(0, 101) < -brickSpeed * 20)
        {
            int doubleBrickIndex = UnityEngine.Random.Range(0, brickList.Count);
            brickList[doubleBrickIndex].GetComponent<BrickScript>().doubleSprite.SetActive(true);
            brickList[doubleBrickIndex].GetComponent<BrickScript>().hp = 2;
            // A two-hit brick is a solid collider with the bounce material, so balls rebound from
            // it instead of passing through as they do with trigger bricks.
            brickList[doubleBrickIndex].GetComponent<BoxCollider2D>().isTrigger = false;
            brickList[doubleBrickIndex].GetComponent<BoxCollider2D>().sharedMaterial = bounce;
        }

        // Rolls 86 to 100 (15 in 101) give one random brick a power-up. Bands: 0-19 gives 1, 20-29
        // gives 2, 30-59 gives 3, 60-79 gives 4 and 80-100 gives 5. Value 6 is not assigned here.
        if (UnityEngine.Random.Range(0, 101) > 85)
        {
            int powerUpRand = UnityEngine.Random.Range(0, 101);
            int listRand = UnityEngine.Random.Range(0, brickList.Count);

            if (powerUpRand < 20)
            {
                brickList[listRand].GetComponent<BrickScript>().powerUp = 1;
            }
            else if (powerUpRand < 30)
            {
                brickList[listRand].GetComponent<BrickScript>().powerUp = 2;
            }
            else if (powerUpRand < 60)
            {
                brickList[listRand].GetComponent<BrickScript>().powerUp = 3;
            }
            else if (powerUpRand < 80)
            {
                brickList[listRand].GetComponent<BrickScript>().powerUp = 4;
            }
            else
            {
                brickList[listRand].GetComponent<BrickScript>().powerUp = 5;
            }

            brickList[listRand].GetComponent<BrickScript>().ColorSetup();
        }

        // The last filled cell in row order is the rightmost brick of the lowest filled row.
        // brickList is then emptied for the next formation.
        brickList[brickList.Count - 1].GetComponent<BrickScript>().lastone = true;
        brickList.RemoveRange(0, brickList.Count);
    }

    /// <summary>
    /// Mask 0 is the full grid (25 bricks), 1 is rows 0, 2 and 4 (15), 2 is rows 0 and 4 plus
    /// columns 0, 2 and 4 (19), 3 is both diagonals (9), 4 is rows 0 and 4 plus column 2 (13), and
    /// 5 is columns 0 and 4 plus row 2 (13). The largest count, 25, matches the pool check in
    /// FixedUpdate.
    /// </summary>
    void Assignment()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                patterns[0, i, j] = true;
            }
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[1, 0, i] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[1, 2, i] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[1, 4, i] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[2, 0, i] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[2, i, 0] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[2, i, 4] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[2, 4, i] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[2, i, 2] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[3, i, i] = true;
        }

        patterns[3, 4, 0] = true;
        patterns[3, 3, 1] = true;
        patterns[3, 1, 3] = true;
        patterns[3, 0, 4] = true;

        for (int i = 0; i < 5; i++)
        {
            patterns[4, 0, i] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[4, 4, i] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[4, i, 2] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[5, i, 0] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[5, i, 4] = true;
        }

        for (int i = 0; i < 5; i++)
        {
            patterns[5, 2, i] = true;
        }
    }

    /// <summary>
    /// Bricks are created at the parking spot (22, 0) and flagged inPool, which keeps BrickScript
    /// from moving them.
    /// </summary>
    void CreateAllBricks()
    {
        for (int i = 0; i < allBricks.Length; i++)
        {
            GameObject obj = Instantiate(brickForCreate, transform.position, transform.rotation);
            obj.GetComponent<BrickScript>().inPool = true;
            allBricks[i] = obj;
            brickPool.Add(obj);
        }

        this.transform.position = new Vector3(0, 30, 0);
    }

    /// <summary>
    /// From -3, the guard allows 18 steps of 0.2, ending near -6.6; after that, calls change
    /// nothing. Each step raises gravity by 2.2 / 80 = 0.0275 and the velocity cap by 0.315.
    /// </summary>
    public void SpeedUp()
    {
        if (GameController.instance.gameState != GameStates.playing)
            return;

        if (brickSpeed > -6.5f)
        {
            BallCreatorScript.instance.pushPower += BallCreatorScript.instance.pushPowerDefault / 80;
            brickSpeed -= 0.2f;

            for (int i = 0; i < allBricks.Length; i++)
            {
                allBricks[i].GetComponent<BrickScript>().speed = brickSpeed;
            }
            speedText.text = brickSpeed.ToString();

            ballGravityScale += ballGravityScaleDefault / 80;
            velocityLimit += 0.315f;
            for (int x = 0; x < GameController.instance.allBalls.Length; x++)
            {
                GameController.instance.allBalls[x].GetComponent<BallScript>().velocityLimit = velocityLimit;
                GameController.instance.allBalls[x].GetComponent<BallScript>().pushPower += 135;
            }
            for (int g = 0; g < GameController.instance.ballsOnScreen.Count; g++)
            {
                GameController.instance.ballsOnScreen[g].GetComponent<Rigidbody2D>().gravityScale = ballGravityScale;
            }

            // Balls cost more bricks as speed rises. At -3.2 the formula gives 17.4, truncated to
            // 17; at -6.6 it gives 24.2, truncated to 24.
            GameController.instance.brickCountForBall = (int)((-brickSpeed - 3) * 2 + 17);
        }
    }

    /// <summary>
    /// nerden is only a caller label for the warning. The inPool check stops a brick handed in by
    /// several paths from entering the pool twice. Callers park the brick themselves.
    /// </summary>
    public void AddBrickPool(GameObject destroyedBrick, string nerden)
    {
        if (!destroyedBrick.GetComponent<BrickScript>().inPool)
        {
            destroyedBrick.GetComponent<BrickScript>().inPool = true;
            brickPool.Add(destroyedBrick);
        }
        destroyedBrick.GetComponent<BoxCollider2D>().isTrigger = true;
        destroyedBrick.GetComponent<BrickScript>().hp = 1;
        destroyedBrick.GetComponent<BoxCollider2D>().sharedMaterial = null;

        for (int i = 0; i < activeBrickList.Count; i++)
        {
            if (destroyedBrick == activeBrickList[i])
            {
                activeBrickList.RemoveAt(i);
                break;
            }
        }

        // The count of pool plus active bricks should stay at 100. A higher total is logged, and
        // highestBrickTotal is raised so each new high is logged once.
        if (brickPool.Count + activeBrickList.Count > highestBrickTotal)
        {
            Debug.LogWarning((brickPool.Count + activeBrickList.Count).ToString() + " <<<< " + nerden);
            highestBrickTotal = brickPool.Count + activeBrickList.Count;
        }
    }

    /// <summary>
    /// Collects active bricks within 1 unit of the player's height. It returns null rather than an
    /// empty list when none match, so callers must check for null.
    /// </summary>
    public List<Transform> GetClosestBlockLineToPlayer()
    {
        List<Transform> closestLine = new List<Transform>();
        for (int i = 0; i < activeBrickList.Count; i++)
        {
            if (Mathf.Abs(activeBrickList[i].transform.position.y - PlayerController.instance.transform.position.y) <= 1)
            {
                closestLine.Add(activeBrickList[i].transform);
            }
        }

        if (closestLine.Count > 0)
        {
            return closestLine;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Called from ResetValues after GameOver has put brickSpeed back to -3, so all 100 bricks
    /// restart at that speed.
    /// </summary>
    public void ClearBrics()
    {
        for (int i = 0; i < activeBrickList.Count; i++)
        {
            brickPool.Add(activeBrickList[i]);
            activeBrickList[i].GetComponent<BrickScript>().inPool = true;
            activeBrickList[i].GetComponent<BrickScript>().hp = 1;
            activeBrickList[i].GetComponent<BrickScript>().ColorSetup();
            activeBrickList[i].transform.position = new Vector2(22, 0);
        }

        for (int i = 0; i < allBricks.Length; i++)
        {
            allBricks[i].GetComponent<BrickScript>().speed = brickSpeed;
        }

        activeBrickList.Clear();
    }
}
