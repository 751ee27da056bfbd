using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, run from the Main scene.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartShowsTheSavedScoresThenStartsAGameByItself()
    {
        Game.Boot("bestscore=12\nlastScore=5");
        Engine.Run(1);
        Assert.Equal("12", Game.ui.bestScoretxt.text);
        Assert.Equal("5", Game.ui.lastScoretxt.text);
        Assert.True(Game.ui.menuPanel.activeSelf);
        Assert.Equal(GameStates.menu, Game.game.gameState);

        Engine.Run(1.1f);
        Assert.Equal(GameStates.playing, Game.game.gameState);
        Assert.True(Game.ui.walls.activeSelf);
        Assert.False(Game.ui.menuPanel.activeSelf);
        Assert.False(Game.ui.dragToStart.activeSelf);
        Vector2 velocity = Assert.Single(Game.game.ballsOnScreen).GetComponent<Rigidbody2D>().velocity;
        // The range is empty unless the ball rises; the launch needs some sideways speed, at least
        // 0.001, yet at most 6% of the upward speed.
        Assert.InRange(Mathf.Abs(velocity.x), 0.001f, 0.06f * velocity.y);
    }

    [Fact]
    public void DragMovesThePaddleByTheFingersTravelTimesTheSensitivity()
    {
        Game.Boot("sensibility=2");
        Engine.Run(2.02f);
        Game.Drag(540, 640);
        // The 100 px drag gives 3.333 with sensitivity 2; at that rate the 440 px drag would reach
        // about 18, so ending at 8.5 shows the move is clamped.
        Assert.Equal(3.333f, Game.paddle.position.x, 2);
        Game.Drag(640, 1080);
        Assert.Equal(8.5f, Game.paddle.position.x, 3);
    }

    [Fact]
    public void PatternsFallInOneColourAndBricksOffScreenReturnToThePool()
    {
        Game.Boot();
        Engine.Run(2.1f);
        var creator = BrickCreatorScript.instance;
        var bricks = creator.activeBrickList.Select(b => b.GetComponent<BrickScript>()).ToList();
        // Power-up bricks are left out: only the plain ones must share one colour from
        // birckColors.
        Color colour = bricks.First(b => b.powerUp == 0)._renderer.color;
        Assert.Contains(colour, creator.birckColors);
        Assert.All(bricks.Where(b => b.powerUp == 0), b => Assert.Equal(colour, b._renderer.color));
        float y = bricks[0].transform.position.y;
        Engine.Step();
        Assert.Equal(y - 0.06f, bricks[0].transform.position.y, 3);

        Engine.Run(3.3f);
        Assert.True(creator.activeBrickList.Count > bricks.Count);
        BrickScript last = bricks.Last();
        // From -18.99 one step's fall sends the brick back to the pool, parked at x 22, and the
        // 100 bricks stay split between pool and active list.
        last.transform.position = new Vector3(last.transform.position.x, -18.99f);
        Engine.Step();
        Assert.True(last.inPool);
        Assert.Equal(22, last.transform.position.x);
        Assert.Equal(100, creator.brickPool.Count + creator.activeBrickList.Count);

        // Bricks placed at x 22, where pooled bricks park, drain the pool to 8 out of play; a
        // pattern asked for with go must then leave those 8 in the pool.
        while (creator.brickPool.Count > 8)
        {
            Game.Brick(22, 10);
        }
        creator.go = true;
        Engine.Step();
        Assert.Equal(8, creator.brickPool.Count);
    }

    [Fact]
    public void BallBreaksAOneHitBrickWithAPointABurstInItsColourAndAPop()
    {
        Game.Quiet();
        // Quiet leaves nothing else in play; the ball starts 2 below the brick rising at 20, so
        // 0.2 s carries it 4 units, past the brick.
        BrickScript brick = Game.Brick(0, 0);
        brick._renderer.color = Color.red;
        Game.Ball(0, -2, 0, 20);
        Engine.Run(0.2f);
        Assert.True(brick.inPool);
        Assert.Equal("1", Game.game.scoreText.text);
        Assert.Equal(1, Game.ui.destroyParticles[0].playCount);
        Assert.Equal(Color.red, Game.ui.destroyParticles[0].main.startColor);
        Assert.Equal(1, Game.ui._audioSource.playCount);

        Game.ui.isSoundOn = false;
        // The same ball, still rising, meets this brick: it scores, but with sound off the play
        // count stays 1.
        Game.Brick(0, 4);
        Engine.Run(0.3f);
        Assert.Equal("2", Game.game.scoreText.text);
        Assert.Equal(1, Game.ui._audioSource.playCount);
    }

    [Fact]
    public void APointRaisesScoreAndBestChargesANewBallAndSpeedsUpEveryThirty()
    {
        Game.Quiet();
        // Score 15 is one short of a ball charge, so this point adds a second ball and empties the
        // bar; scoreTextCount 29 makes the shown count 30, which brings one speed-up.
        Game.game.score = 15;
        Game.game.scoreTextCount = 29;
        Game.Brick(0, 0);
        Game.Ball(0, -2, 0, 20);
        Engine.Run(0.2f);
        Assert.Equal("30", Game.game.scoreText.text);
        Assert.Equal("30", Game.ui.bestScoretxt.text);
        Assert.Equal(30, PlayerPrefs.GetInt("bestscore", 0));
        Assert.Equal(2, Game.game.ballsOnScreen.Count);
        Assert.Equal(0, Game.ui.progressTop.fillAmount);
        // One speed-up: brick speed -3 to -3.2, and gravity scale and push power up an eightieth
        // each, 2.2 to 2.2275 and 1700 to 1721.25.
        Assert.Equal(-3.2f, BrickCreatorScript.instance.brickSpeed, 3);
        Assert.Equal(2.2f + 2.2f / 80, BrickCreatorScript.instance.ballGravityScale, 3);
        Assert.Equal(1700 + 1700 / 80f, BallCreatorScript.instance.pushPower, 3);
        Assert.Equal(30.315f, Game.game.ballsOnScreen[0].GetComponent<BallScript>().velocityLimit, 3);
    }

    [Fact]
    public void APowerUpBrickReleasesAPickupThatThePaddleCatches()
    {
        Game.Quiet();
        BrickScript brick = Game.Brick(0, 0);
        brick.powerUp = 3;
        Game.Ball(0, -2, 0, 20);
        Engine.Run(0.2f);
        Assert.True(brick.inPool);
        Assert.Equal(0, brick.powerUp);
        PowerUpScript pickup = Assert.Single(Engine.Active<PowerUpScript>());
        Assert.Equal(PowerUpTypes.growPlayer, pickup.type);
        // The pickup first rises, then reaches the paddle within 4 s and widens it from 2.7 to 3.4
        // for a span that ends within the next 10 s.
        Assert.True(pickup.GetComponent<Rigidbody2D>().velocity.y > 0);
        Engine.Run(4);
        Assert.Empty(Engine.Active<PowerUpScript>());
        Assert.Equal(3.4f, Game.paddle.localScale.x);
        Engine.Run(10);
        Assert.Equal(2.7f, Game.paddle.localScale.x);
    }

    [Fact]
    public void LosingTheLastBallEndsTheGameAndThePlayMenuStartsAnother()
    {
        Game.Boot();
        Engine.Run(2.1f);
        Game.game.scoreTextCount = 7;
        PlayerController.instance.activateGuns();
        BrickCreatorScript.instance.brickSpeed = -5;
        Game.paddle.position = new Vector3(-8, -5.5f);
        // A ball below the paddle and falling is lost within 0.5 s; with no ball left the game
        // ends and guns and brick speed reset, but the menu comes 2 s later.
        Game.game.ballsOnScreen[0].transform.position = new Vector3(0, -25);
        Game.game.ballsOnScreen[0].GetComponent<Rigidbody2D>().velocity = new Vector2(0, -20);
        Engine.Run(0.5f);
        Assert.Equal(GameStates.gameOver, Game.game.gameState);
        Assert.False(Game.paddle.GetChild(1).gameObject.activeSelf);
        Assert.Equal(-3, BrickCreatorScript.instance.brickSpeed);
        Assert.False(Game.ui.menuPanel.activeSelf);

        Engine.Run(2);
        Assert.True(Game.ui.menuPanel.activeSelf);
        Assert.Equal("7", Game.ui.lastScoretxt.text);
        Assert.Equal(7, PlayerPrefs.GetInt("lastScore", 0));
        Assert.Empty(BrickCreatorScript.instance.activeBrickList);
        Assert.Equal(0, Game.paddle.position.x);

        // Tap acts at once: play resumes with one ball before any step.
        MainScene.Tap("play");
        Assert.Equal(GameStates.playing, Game.game.gameState);
        Assert.Single(Game.game.ballsOnScreen);
    }

    [Fact]
    public void SensitivityAndSoundAreSavedAndRestoredAtStart()
    {
        Game.Boot();
        Engine.Step();
        Game.ui.controlSlider.value = 2.5f;
        Assert.Equal(2.5f, PlayerMovement.instance.dirXSpeed);
        MainScene.Tap("sound");
        Assert.Same(Game.ui.soundOff, Game.ui.soundImage.sprite);

        // Boot(null) keeps the first boot's prefs file, so the new scene must restore sensitivity
        // 2.5 and sound off from it.
        Game.Boot(null);
        Engine.Step();
        Assert.Equal(2.5f, Game.ui.controlSlider.value);
        Assert.Equal(2.5f, PlayerMovement.instance.dirXSpeed);
        Assert.Same(Game.ui.soundOff, Game.ui.soundImage.sprite);
        MainScene.Tap("sound");
        Assert.Same(Game.ui.soundOn, Game.ui.soundImage.sprite);
    }

    [Fact]
    public void ReloadLoadsTheMainSceneAnew()
    {
        Game.Boot();
        Engine.Run(2.1f);
        GameController before = Game.game;
        MainScene.Tap("reload");
        Engine.Step();
        Assert.NotSame(before, Game.game);
        Assert.Equal(GameStates.menu, Game.game.gameState);
        Assert.Single(Engine.Active<GameController>());
    }

    [Fact]
    public void AnalyticsReportActivationAndTheGamesEvents()
    {
        // Calls are cleared before booting so everything logged from start is counted: one
        // ActivateApp by the pause, a second on resume.
        FB.calls.Clear();
        Game.Quiet();
        Assert.True(FB.IsInitialized);
        Engine.Pause(true);
        Assert.Single(FB.calls, c => c == "ActivateApp");
        Engine.Pause(false);
        Assert.Equal(2, FB.calls.Count(c => c == "ActivateApp"));

        // This point logs a ball charge, then the milestones for passing 500; game over and 2.1 s
        // later add ViewedContent, and the order is checked.
        Game.game.score = 15;
        Game.game.scoreTextCount = 501;
        Game.Brick(0, 0);
        Game.Ball(0, -2, 0, 20);
        Engine.Run(0.2f);
        Game.game.GameOver();
        Engine.Run(2.1f);
        string[] events = FB.calls.Where(c => c.StartsWith("LogAppEvent")).ToArray();
        string[] expected = { "Ball Charge", "CompletedTutorial", "AchievedLevel", "ViewedContent" };
        Assert.Equal(expected.Length, events.Length);
        for (int i = 0; i < expected.Length; i++)
        {
            Assert.StartsWith("LogAppEvent " + expected[i], events[i]);
        }
    }

    [Fact]
    public void TheAppIdentityCheckRemovesTheScriptsAndQuitsOnAWrongIdentifier()
    {
        Game.Boot();
        Assert.True(Engine.Step());
        Assert.Single(Engine.Active<GameController>());

        // A wrong identifier makes Step report false and leaves no GameController, unlike the
        // right one above.
        Game.Boot("", "com.someone.else");
        Assert.False(Engine.Step());
        Assert.Empty(Engine.Active<GameController>());
    }

    [Fact]
    public void KeyBSavesAScreenshotOfTheScreensSize()
    {
        Game.Boot();
        // A file left by an earlier run is deleted first, so only this key press can produce it.
        File.Delete("asdasdasdaaaa.png");
        Input.keysDown.Add(KeyCode.B);
        Engine.Step();
        byte[] png = File.ReadAllBytes("asdasdasdaaaa.png");
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 4, 56, 0, 0, 7, 128 }, png.Skip(16).Take(8));
    }

    [Fact]
    public void TheTutorialShowsWhileAGameIsPlayed()
    {
        Game.Boot();
        Engine.Run(2.02f);
        Assert.True(Game.ui.tutorial.gameObject.activeSelf);
        Game.game.GameOver();
        // Once the menu is back after game over the tutorial is hidden; play shows it again at
        // once.
        Engine.Run(2.1f);
        Assert.False(Game.ui.tutorial.gameObject.activeSelf);
        MainScene.Tap("play");
        Assert.True(Game.ui.tutorial.gameObject.activeSelf);
    }
}
