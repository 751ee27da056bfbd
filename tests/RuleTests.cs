/*
 * Checks the single rules that the game's features rest on, from camera size and paddle limits to
 * pickups and milestone events. Most tests start from Game.Quiet, with no pattern and no ball,
 * then place bricks, balls and pickups by hand and run the engine for fractions of a second, so
 * each rule is seen alone.
 */
using System.Linq;
using System.Text;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Theory]
    [InlineData(800, 19.5f, 7.625f)]
    [InlineData(1000, 16, 7.833f)]
    [InlineData(1400, 16, 8.5f)]
    public void CameraAndPaddleLimitsFollowTheAspect(int width, float size, float right)
    {
        Game.Boot();
        // The width changes before the first step, so the scene's start reads it: 800 px gives
        // size 19.5, 1000 and 1400 px give 16, and the right limit widens from 7.625 to 8.5, the
        // left one mirroring it.
        Screen.width = width;
        Engine.Step();
        Assert.Equal(size, Camera.main.orthographicSize);
        Assert.Equal(right, PlayerMovement.cameraRightPosition, 3);
        Assert.Equal(-right, PlayerMovement.cameraLeftPosition, 3);
    }

    [Fact]
    public void DragStopsAtABrickInThePaddlesRowOnEitherSide()
    {
        Game.Quiet();
        // Bricks at x 5 and -5 in the paddle's row block it; with 1.35 half the paddle's 2.7
        // width, its edge stops 3.3 from the centre either way.
        Game.Brick(5, -5.5f);
        Game.Brick(-5, -5.5f);
        Game.Drag(540, 740);
        Assert.Equal(3.3f - 1.35f, Game.paddle.position.x, 3);
        Game.Drag(740, 540);
        Assert.Equal(-3.3f + 1.35f, Game.paddle.position.x, 3);
    }

    [Theory]
    [InlineData(0, 0.008f)]
    [InlineData(0.05f, 0.12f)]
    [InlineData(0.5f, 0.4f)]
    public void ThePaddleSetsTheBounceAngleByWhereTheBallHits(float offset, float slope)
    {
        Game.Quiet();
        // The ball drops at 10 from y -4 onto the paddle at x offset; the slope vx/vy after the
        // bounce grows with it, 0.008, 0.12, 0.4, so even the x 0 hit leaves a tilt.
        BallScript ball = Game.Ball(offset, -4, 0, -10);
        Engine.Run(0.2f);
        Assert.Equal(slope, ball.rigi.velocity.x / ball.rigi.velocity.y, 4);
    }

    [Fact]
    public void BallsReboundOffTwoHitBricksAndWallsUnderASpeedLimit()
    {
        Game.Quiet();
        BrickScript brick = Game.Brick(0, 0);
        // Hp 2, the double sprite and a solid collider make a two-hit brick: the first hit bounces
        // the ball down, takes one hp, hides the sprite and makes the collider a trigger; the
        // second breaks it, and each hit scores, hence 2.
        brick.hp = 2;
        brick.doubleSprite.SetActive(true);
        var collider = brick.GetComponent<BoxCollider2D>();
        collider.isTrigger = false;
        BallScript ball = Game.Ball(0, -2, 0, 20);
        Engine.Run(0.2f);
        Assert.False(brick.inPool);
        Assert.Equal(1, brick.hp);
        Assert.True(collider.isTrigger);
        Assert.False(brick.doubleSprite.activeSelf);
        Assert.True(ball.rigi.velocity.y < 0);
        ball.transform.position = brick.transform.position + new Vector3(0, -2);
        ball.rigi.velocity = new Vector2(0, 20);
        Engine.Run(0.2f);
        Assert.True(brick.inPool);
        Assert.Equal("2", Game.game.scoreText.text);

        ball.transform.position = new Vector3(8, 0);
        ball.rigi.velocity = new Vector2(10, 0);
        Engine.Run(0.2f);
        Assert.True(ball.rigi.velocity.x < 0);
        // The cap of 30 holds on each axis, not on the length: -39,-39 becomes -30,-30, a speed of
        // about 42.4.
        ball.rigi.velocity = new Vector2(0, 39);
        Engine.Step();
        Assert.Equal(30, ball.rigi.velocity.y, 3);
        ball.rigi.velocity = new Vector2(-39, -39);
        Engine.Step();
        Assert.Equal(-30, ball.rigi.velocity.x, 3);
        Assert.Equal(-30, ball.rigi.velocity.y, 3);
    }

    [Fact]
    public void EachOfTheSixPatternsHasItsShape()
    {
        string[] shapes =
        {
            "11111/11111/11111/11111/11111", "11111/00000/11111/00000/11111", "11111/10101/10101/10101/11111",
            "10001/01010/00100/01010/10001", "11111/00100/00100/00100/11111", "10001/10001/11111/10001/10001",
        };
        Game.Quiet();
        var creator = BrickCreatorScript.instance;
        for (int pattern = 0; pattern < 6; pattern++)
        {
            creator.CreatePattern(pattern, creator.patterns);
            var cells = new StringBuilder("00000/00000/00000/00000/00000");
            foreach (Vector3 at in creator.activeBrickList.Select(b => b.transform.position))
            {
                // Row is (30 - y) / 1.1, column (x + 7.2) / 3.6, and each row takes 6 characters
                // with its slash; a brick at (0, 27.8) lands in row 2, column 2, index 14.
                cells[(int)System.Math.Round((30 - at.y) / 1.1f) * 6 + (int)System.Math.Round((at.x + 7.2f) / 3.6f)] = '1';
            }
            Assert.Equal(shapes[pattern], cells.ToString());
            creator.ClearBrics();
        }
    }

    [Fact]
    public void SpeedUpsRaiseTheBricksForANewBallUntilTheSpeedCap()
    {
        Game.Quiet();
        var creator = BrickCreatorScript.instance;
        for (int i = 0; i < 30; i++)
        {
            // The first speed-up takes -3 to -3.2; thirty stop at -6.6, the cap, and raise the
            // bricks needed for a ball to 24.
            creator.SpeedUp();
        }
        Assert.Equal(-6.6f, creator.brickSpeed, 3);
        Assert.Equal(24, Game.game.brickCountForBall);

        Game.game.score = 22;
        Game.game.scoreUp();
        Assert.Empty(Game.game.ballsOnScreen);
        Assert.Equal(23 / 24f, Game.ui.progressTop.fillAmount, 3);
        Game.game.scoreUp();
        Assert.Single(Game.game.ballsOnScreen);
    }

    [Fact]
    public void CaughtPickupsGiveTheirPowerUpsForTenSecondsAndMissedOnesGo()
    {
        Game.Quiet();
        Game.Ball(-5, 0, 0, 0);
        Catch(PowerUpTypes.gun);
        Assert.True(Game.paddle.GetChild(1).gameObject.activeSelf && Game.paddle.GetChild(2).gameObject.activeSelf);
        // With guns on, shots alone break a brick above the paddle within 0.5 s; the only ball
        // sits still at x -5.
        BrickScript brick = Game.Brick(1.2f, 3);
        Engine.Run(0.5f);
        Assert.True(brick.inPool);
        Assert.Equal("1", Game.game.scoreText.text);
        Catch(PowerUpTypes.bigball);
        Assert.Equal(2, Game.game.allBalls[0].transform.localScale.x);
        Catch(PowerUpTypes.newBall);
        Assert.Equal(2, Game.game.ballsOnScreen.Count);
        Catch(PowerUpTypes.splitBall);
        Assert.Equal(4, Game.game.ballsOnScreen.Count);
        Engine.Run(9.8f);
        Assert.False(Game.paddle.GetChild(1).gameObject.activeSelf || Game.paddle.GetChild(2).gameObject.activeSelf);
        Assert.Equal(0.66f, Game.game.allBalls[0].transform.localScale.x);

        PowerUpScript missed = Object.Instantiate(Pickup(PowerUpTypes.newBall), new Vector3(8, -18), Quaternion.identity).GetComponent<PowerUpScript>();
        Engine.Run(0.6f);
        Assert.DoesNotContain(missed, Engine.Active<PowerUpScript>());

        // Every pooled ball is put in play, 50 on screen; with the pool empty, split and new-ball
        // pickups are still caught and removed but add no ball.
        while (BallCreatorScript.instance.ballPool.Count > 0)
        {
            Game.Ball(-5, 0, 0, 0);
        }
        Catch(PowerUpTypes.splitBall);
        Catch(PowerUpTypes.newBall);
        Assert.Empty(Engine.Active<PowerUpScript>());
        Assert.Equal(50, Game.game.ballsOnScreen.Count);
    }

    static GameObject Pickup(PowerUpTypes type)
    {
        return BrickCreatorScript.instance.brickForCreate.GetComponent<BrickScript>().powerUpsArray[(int)type];
    }

    static void Catch(PowerUpTypes type)
    {
        // Spawning at the paddle's position lets 0.1 s suffice for the catch.
        Object.Instantiate(Pickup(type), Game.paddle.position, Quaternion.identity);
        Engine.Run(0.1f);
    }

    [Fact]
    public void ABrickLandingOnThePaddleEndsTheGameButANearMissAtItsEdgeDoesNot()
    {
        Game.Quiet();
        // At x 3.02 the brick falls just beside the paddle's edge and the game goes on; at x 0 it
        // lands on the paddle and ends it.
        Game.Brick(3.02f, -4.3f);
        Engine.Run(0.3f);
        Assert.Equal(GameStates.playing, Game.game.gameState);
        Game.Brick(0, -4.3f);
        Engine.Run(0.3f);
        Assert.Equal(GameStates.gameOver, Game.game.gameState);
    }

    [Fact]
    public void MilestoneEventsAreSentOncePerRoundPastFiftyAndFiveHundred()
    {
        Game.Quiet();
        FB.calls.Clear();
        // Count 50 logs nothing, so a milestone needs the count above 50 when called; the two
        // calls at 501 log two events in all, and after game over a round at 51 logs
        // CompletedTutorial a second time.
        Game.game.scoreTextCount = 50;
        Game.game.ScoreTextUp();
        Assert.Empty(FB.calls);
        Game.game.scoreTextCount = 501;
        Game.game.ScoreTextUp();
        Game.game.ScoreTextUp();
        Assert.Equal(2, FB.calls.Count);
        Game.game.GameOver();
        Engine.Run(2.1f);
        Game.game.gameState = GameStates.playing;
        Game.game.scoreTextCount = 51;
        Game.game.ScoreTextUp();
        Assert.Equal(2, FB.calls.Count(c => c.Contains("CompletedTutorial")));
    }
}
