using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's Main scene on the stand-in engine, seeded, with saved values in a file of the
/// test's own.
/// </summary>
static class Game
{
    public static GameController game => GameController.instance;
    public static UiManager ui => MainScene.ui;
    public static Transform paddle => PlayerController.instance.transform;

    /// <summary>
    /// Saved values as key=value lines; null keeps the last test's file, as after a restart.
    /// </summary>
    public static void Boot(string prefs = "", string identifier = MainScene.appIdentifier)
    {
        if (prefs != null)
        {
            PlayerPrefs.path = Path.GetTempFileName();
            File.WriteAllText(PlayerPrefs.path, prefs);
        }
        Application.identifier = identifier;
        Screen.width = 1080;
        Random.InitState(1);
        SceneManager.Register("Main", MainScene.Build);
        Engine.Boot("Main");
    }

    /// <summary>
    /// A game in play with no pattern falling and no ball on screen.
    /// </summary>
    public static void Quiet()
    {
        Boot();
        Engine.Run(2.04f);
        BrickCreatorScript.instance.ClearBrics();
        BrickCreatorScript.instance.gameObject.SetActive(false);
        BallCreatorScript.instance.GameOver();
    }

    /// <summary>
    /// A one-hit brick from the pool, placed as CreatePattern places one.
    /// </summary>
    public static BrickScript Brick(float x, float y)
    {
        var creator = BrickCreatorScript.instance;
        GameObject brick = creator.brickPool[0];
        creator.brickPool.RemoveAt(0);
        creator.activeBrickList.Add(brick);
        brick.transform.position = new Vector3(x, y);
        var script = brick.GetComponent<BrickScript>();
        script.inPool = false;
        return script;
    }

    /// <summary>
    /// A ball from the pool put in play at a point, moving with a velocity, without gravity.
    /// </summary>
    public static BallScript Ball(float x, float y, float vx, float vy)
    {
        GameObject ball = BallCreatorScript.instance.ballPool[0];
        BallCreatorScript.instance.RemoveBallPool(0);
        game.ballsOnScreen.Add(ball);
        ball.transform.position = new Vector3(x, y);
        var script = ball.GetComponent<BallScript>();
        script.rigi.velocity = new Vector2(vx, vy);
        return script;
    }

    /// <summary>
    /// A finger pressed at one x, moved to another and lifted, on one screen row.
    /// </summary>
    public static void Drag(float from, float to)
    {
        Input.mouseHeld = true;
        Input.mousePosition = new Vector3(from, 600);
        Engine.Step();
        Input.mousePosition = new Vector3(to, 600);
        Engine.Step();
        Input.mouseHeld = false;
        Engine.Step();
    }
}
