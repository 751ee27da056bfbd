/*
 * Builds the Main scene in code each time the scene loads: a camera, prefab objects kept out of
 * the scene for the game's scripts to clone (ball, bullet, brick and five power-ups), the menu and
 * score texts, three walls, the paddle with two hidden guns, and a Scripts object whose
 * GameController, UiManager and creator components are given their references here. Build stores
 * the UiManager, menu and buttons in static fields, so a reload replaces them. Tap and Describe
 * are the host's way in between frames. Tap presses a control only while it is shown. Describe
 * reads the state back through those fields and the game's static instances.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The Main scene, built in code as the engine would load it. Missing art is left blank.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Program copies this into Application.identifier, and Build hands the same string to the
    /// SecurityManager, so both see one value.
    /// </summary>
    public const string appIdentifier = "com.bricks.game";
    /// <summary>
    /// Every Build sets these, and Tap, Describe and the host read them; a scene reload runs Build
    /// again and points them at the new objects.
    /// </summary>
    public static UiManager ui;
    public static PlayMenu playMenu;
    public static Button soundButton;
    public static Button reloadButton;

    public static void Build()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // The view is 16 world units tall above and below its centre. On the default 1080 by 1920
        // screen the aspect is 0.5625, so the view spans x from -9 to 9 and y from -16 to 16, and
        // the walls below line up with those edges.
        camera.AddComponent<Camera>().orthographicSize = 16;
        camera.transform.position = new Vector3(0, 0, -10);

        // Only the ball's collider is solid, because its last argument is false; bullets, bricks
        // and power-ups are triggers.
        GameObject ball = Prefab("Ball", "Ball", new Vector3(0.66f, 0.66f, 1), false);
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<BallScript>();
        GameObject bullet = Prefab("Bullet", "Bullet", new Vector3(0.2f, 0.6f, 1), true);
        bullet.AddComponent<BulletScript>();
        GameObject brick = Prefab("Brick", "Brick", new Vector3(3.4f, 1, 1), true);
        brick.AddComponent<SpriteRenderer>();
        var brickScript = brick.AddComponent<BrickScript>();
        // The Double child is hidden on the prefab. When a brick is cloned, its doubleSprite field
        // is moved onto the clone's own Double child.
        brickScript.doubleSprite = Child(brick, "Double");
        brickScript.doubleSprite.SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            // Power-up i gets type (PowerUpTypes)i and goes in slot i, so each slot holds the
            // prefab of the matching type.
            GameObject pickup = Prefab("PowerUp" + i, "Untagged", new Vector3(1, 1, 1), true);
            pickup.AddComponent<Rigidbody2D>();
            pickup.AddComponent<PowerUpScript>().type = (PowerUpTypes)i;
            brickScript.powerUpsArray[i] = pickup;
        }

        Text score = new GameObject("Score").AddComponent<Text>();
        Text speed = new GameObject("Speed").AddComponent<Text>();
        var menu = new GameObject("Menu");
        playMenu = menu.AddComponent<PlayMenu>();
        // Slider and Sound hang under the menu. While the menu is hidden, Tap("sound") finds the
        // button inactive in hierarchy and does nothing.
        Slider slider = Child(menu, "Slider").AddComponent<Slider>();
        GameObject sound = Child(menu, "Sound");
        soundButton = sound.AddComponent<Button>();
        var progress = new GameObject("Progress");
        reloadButton = new GameObject("Reload").AddComponent<Button>();
        var tutorial = new GameObject("Tutorial");
        tutorial.SetActive(false);
        var walls = new GameObject("Walls");
        // Each wall is 1 unit thick and centred half a unit outside the view, so its inner face
        // sits on the edge: x = ±9 at the sides and y = 16 at the top. The bottom is left open.
        Wall(walls, new Vector3(-9.5f, 0), new Vector3(1, 40, 1));
        Wall(walls, new Vector3(9.5f, 0), new Vector3(1, 40, 1));
        Wall(walls, new Vector3(0, 16.5f), new Vector3(20, 1, 1));

        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, -5.5f);
        player.transform.localScale = new Vector3(2.7f, 1, 1);
        player.AddComponent<BoxCollider2D>().isTrigger = true;
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<PlayerController>().Reload = reloadButton;
        var movement = player.AddComponent<PlayerMovement>();
        movement.player = player;
        movement._transform = player.transform;
        // This Sprite is added before the guns, so it is child 0. The guns are child 1 (side -1, x
        // = -1.2) and child 2 (side 1, x = 1.2), and Describe reads child 1.
        Child(player, "Sprite").AddComponent<SpriteRenderer>();
        for (int side = -1; side <= 1; side += 2)
        {
            GameObject gun = Child(player, "Gun");
            gun.transform.localPosition = new Vector3(side * 1.2f, 0.6f);
            gun.AddComponent<GunScript>().bullet = bullet;
            gun.SetActive(false);
        }

        var scripts = new GameObject("Scripts");
        var game = scripts.AddComponent<GameController>();
        ui = scripts.AddComponent<UiManager>();
        game.ball = ball;
        game.scoreText = score;
        game.facebookManager = scripts.AddComponent<FacebookManager>();
        ui._audioSource = new GameObject("Audio").AddComponent<AudioSource>();
        ui.popSound = new AudioClip { name = "Pop" };
        // There are four burst systems, and Describe reports their play counts summed.
        ui.destroyParticles = Enumerable.Range(0, 4).Select(i => new GameObject("Burst").AddComponent<ParticleSystem>()).ToList();
        ui.gameoverParticle = new GameObject("GameOverBurst").AddComponent<ParticleSystem>();
        ui.menuPanel = menu;
        ui.bestScoretxt = new GameObject("Best").AddComponent<Text>();
        ui.lastScoretxt = new GameObject("Last").AddComponent<Text>();
        ui.progressForNewBall = progress.transform;
        ui.progressTop = Child(progress, "Top").AddComponent<Image>();
        ui.speedtxt = speed;
        ui.controlSlider = slider;
        ui.tutorial = tutorial.AddComponent<Tutorial>();
        ui.dragToStart = new GameObject("DragToStart");
        ui.walls = walls;
        ui.soundImage = sound.AddComponent<Image>();
        ui.soundOn = new Sprite { name = "SoundOn" };
        ui.soundOff = new Sprite { name = "SoundOff" };
        // The listener drops the slider's value, so ChangeSlider is called with no argument.
        slider.onValueChanged.AddListener(value => ui.ChangeSlider());
        soundButton.onClick.AddListener(ui.SoundOnOff);
        GameObject spawner = Child(scripts, "BallCreator");
        // The ball creator sits one unit above the paddle, which is at y = -5.5.
        spawner.transform.position = new Vector3(0, -4.5f);
        spawner.AddComponent<BallCreatorScript>();
        var bricks = Child(scripts, "BrickCreator").AddComponent<BrickCreatorScript>();
        bricks.brickForCreate = brick;
        bricks.birckColors = new List<Color> { new Color(1, 0.5f, 0), new Color(0.5f, 0.8f, 1), new Color(0.6f, 1, 0.4f) };
        bricks.bounce = new PhysicsMaterial2D();
        bricks.speedText = speed;

        var security = new GameObject("Security").AddComponent<SecurityManager>();
        security.scriptsGameObject = scripts;
        security.appIdentifier = appIdentifier;
    }

    static GameObject Prefab(string name, string tag, Vector3 scale, bool trigger)
    {
        // CreatePrefab takes the object out of the scene's roots, so the engine never wakes or
        // updates it; only its clones take part in play.
        GameObject prefab = GameObject.CreatePrefab(name);
        prefab.tag = tag;
        prefab.transform.localScale = scale;
        prefab.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return prefab;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Setting the parent moves the object from the scene's roots into the parent's children,
        // and its local position stays at zero.
        child.transform.parent = parent.transform;
        return child;
    }

    static void Wall(GameObject walls, Vector3 position, Vector3 scale)
    {
        GameObject wall = Child(walls, "Wall");
        wall.transform.position = position;
        wall.transform.localScale = scale;
        wall.AddComponent<BoxCollider2D>();
    }

    /// <summary>
    /// A press on a control reaches it only while it is shown.
    /// </summary>
    public static void Tap(string control)
    {
        // The play control has no Button, so it is pressed by sending the menu an empty
        // pointer-down event.
        if (control == "play" && playMenu.gameObject.activeInHierarchy)
        {
            playMenu.OnPointerDown(new PointerEventData());
        }
        // Any other name, "play" included, selects no button here.
        Button button = control == "sound" ? soundButton : control == "reload" ? reloadButton : null;
        if (button != null && button.gameObject.activeInHierarchy)
        {
            button.onClick.Invoke();
        }
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    public static string Describe()
    {
        GameController game = GameController.instance;
        Transform paddle = PlayerController.instance.transform;
        // Invariant culture keeps the decimal point a dot whatever the host's locale, and F2
        // rounds to two places.
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:F2} state={1} score={2} best={3} last={4} speed={5} balls={6} bricks={7} paddle={8:F2}/{9:F2} guns={10} ballScale={11:F2} progress={12:F2} menu={13} tutorial={14} sound={15} slider={16} pops={17} bursts={18}",
            Time.time, game.gameState, game.scoreText.text, ui.bestScoretxt.text, ui.lastScoretxt.text, ui.speedtxt.text,
            game.ballsOnScreen.Count, BrickCreatorScript.instance.activeBrickList.Count, paddle.position.x, paddle.localScale.x,
            paddle.GetChild(1).gameObject.activeSelf ? "on" : "off", game.allBalls[0].transform.localScale.x, ui.progressTop.fillAmount,
            ui.menuPanel.activeSelf ? "shown" : "hidden", ui.tutorial.gameObject.activeSelf ? "shown" : "hidden",
            ui.soundImage.sprite == ui.soundOn ? "on" : "off", ui.controlSlider.value, ui._audioSource.playCount,
            ui.destroyParticles.Sum(p => p.playCount));
    }
}
