/*
 * Drives the menu and in-game UI, pooled destroy effects and sound, and keeps the best score, last
 * score, sound setting and control sensitivity in PlayerPrefs. Start restores those settings,
 * pushes the sensitivity into PlayerMovement and schedules StartGame two seconds later. StartGame
 * resets brick and ball parameters, switches GameController to playing and creates a ball, while
 * GameOver brings the menu back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiManager : MonoBehaviour
{
    public AudioSource _audioSource;
    public AudioClip popSound;
    public List<ParticleSystem> destroyParticles;
    public ParticleSystem gameoverParticle;
    public GameObject menuPanel;
    public Text bestScoretxt;
    public Text lastScoretxt;
    public Transform progressForNewBall;
    public Image progressTop;
    public Text speedtxt;
    public Slider controlSlider;
    public Tutorial tutorial;
    public GameObject dragToStart;
    public GameObject walls;
    public static UiManager instance;
    /// <summary>
    /// Setting stores the value and refreshes its label; reading falls back to 0 when nothing is
    /// saved.
    /// </summary>
    public int bestScore
    {
        set
        {
            PlayerPrefs.SetInt("bestscore", value);
            bestScoretxt.text = value.ToString();
        }
        get { return PlayerPrefs.GetInt("bestscore", 0); }
    }
    public int lastScore
    {
        set
        {
            PlayerPrefs.SetInt("lastScore", value);
            lastScoretxt.text = value.ToString();
        }
        get { return PlayerPrefs.GetInt("lastScore", 0); }
    }

    void Start()
    {
        instance = this;
        if (!isSoundOn)
        {
            soundImage.sprite = soundOff;
        }
        else
        {
            soundImage.sprite = soundOn;
        }
        // Sensitivity defaults to 1.5 and goes to both the slider and the movement speed, so the
        // two start out the same.
        float value = PlayerPrefs.GetFloat("sensibility", 1.5f);
        controlSlider.value = value;
        PlayerMovement.instance.dirXSpeed = value;
        walls.SetActive(false);
        // Assigning each score to itself runs the setters, which fill the labels from the saved
        // values.
        bestScore = bestScore;
        lastScore = lastScore;
        progressTop.fillAmount = 0;

        // Invoke finds StartGame by name, so renaming that method breaks this delayed start.
        Invoke("StartGame", 2);
    }
    int destroyParticleIndex = 0;
    ParticleSystem destroyParticle;
    public void PlayDestroyParticle(Vector2 pos, Color _color)
    {
        // Cycles through the pool so each new burst reuses the oldest system: with three entries,
        // calls 0 to 3 use indices 0, 1, 2, 0. The list must not be empty, or the modulo throws.
        destroyParticle = destroyParticles[destroyParticleIndex % destroyParticles.Count];
        var main = destroyParticle.main;
        main.startColor = _color;
        destroyParticle.transform.position = pos;
        destroyParticle.Play();
        if (isSoundOn)
        {
            _audioSource.PlayOneShot(popSound);
        }
        destroyParticleIndex++;
    }
    public void StartGame()
    {
        walls.SetActive(true);
        dragToStart.SetActive(false);
        menuPanel.SetActive(false);
        progressForNewBall.localScale = new Vector2(0, 1);
        progressTop.fillAmount = 0f;
        BrickCreatorScript.instance.ballGravityScale = BrickCreatorScript.instance.ballGravityScaleDefault;
        BrickCreatorScript.instance.brickSpeed = -3;
        BrickCreatorScript.instance.velocityLimit = 30;
        GameController.instance.gameState = GameStates.playing;
        BallCreatorScript.instance.CreateBall();
        tutorial.Play();
    }
    public void GameOver()
    {
        progressTop.fillAmount = 0f;
        walls.SetActive(false);
        GameController.instance.facebookManager.LogViewedContentEvent();
        menuPanel.SetActive(true);
        tutorial.Reset();
    }
    public void ChangeSlider()
    {
        PlayerMovement.instance.dirXSpeed = controlSlider.value;
        PlayerPrefs.SetFloat("sensibility", controlSlider.value);
    }
    public void PlayGameOverParticle(Vector2 pos)
    {
        gameoverParticle.transform.position = pos;
        gameoverParticle.Play();
    }
    /// <summary>
    /// Stored as 1 or 0 under the sound key, and on by default.
    /// </summary>
    public bool isSoundOn
    {
        get
        {
            return PlayerPrefs.GetInt("sound", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("sound", value ? 1 : 0);
        }
    }
    public Image soundImage;
    public Sprite soundOn;
    public Sprite soundOff;
    bool _isSoundOn = true;
    public void SoundOnOff()
    {
        if (isSoundOn)
        {
            isSoundOn = false;
            soundImage.sprite = soundOff;
        }
        else
        {
            isSoundOn = true;
            soundImage.sprite = soundOn;
        }
    }
}
