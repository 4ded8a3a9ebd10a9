/*
 * Runs a short picture story driven by the horizontal axis, with Update dispatching on gameState
 * from Intro to Game and then to Loose or Win. The first left or right press mirrors the image to
 * match that direction, hides the title panels and enters Game. While the key stays held,
 * ChangeScene shows the next journey sprite and its sound every frameDelay seconds. Releasing too
 * early calls Die, reaching the end wins, and in either ending pressing up reloads the scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Inputs : MonoBehaviour
{
    [Header("Main Scene")]
    public Image gameImage = null;
    public GameObject titre = null;
    public GameObject inputs = null;
    public GameObject infoMove = null;
    public GameObject infoRestart = null;

    [Header("Scenes")]
    public Sprite[] journey;
    public Sprite[] gameOvers;
    public Sprite[] words;
    public Sprite restartSprite;

    [Header("Audio")]
    public AudioSource musicSource;
    public AudioSource soundSource;
    public Transform soundTransform;
    public AudioClip[] sounds;
    public AudioClip win;
    public AudioClip loose;

    public GameObject soundPrefab = null;
    /// <summary>
    /// Filled in Start with one source per clip in sounds. Index i plays at sceneId i, so sounds
    /// needs at least journey.Length clips.
    /// </summary>
    List<AudioSource> soundSources;

    /// <summary>
    /// Countdown to the next step. Starting at zero lets the first held frame advance at once.
    /// </summary>
    private float cpt = 0.0f;
    private bool hasMoved;
    private bool won;
    private int sceneId;
    public enum GameState { Intro, Game, Loose, Win }
    public GameState gameState;

    [Header("Game Over Texts")]
    public Text gameOverText;
    public string[] texts;

    [Header("Game Play")]
    public float frameDelay = 0.24f;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.visible = false;

        soundSources = new List<AudioSource>();
        foreach (var audioClip in sounds)
        {
            var instance = Instantiate(soundPrefab, Vector3.zero, Quaternion.identity);
            instance.transform.parent = soundTransform;
            var source = instance.GetComponent<AudioSource>();
            source.clip = audioClip;
            soundSources.Add(source);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }


        if (gameState == GameState.Intro)
        {
            IntroductionGame();
        }

        if (gameState == GameState.Game)
        {
            NormalGame();
        }

        if (gameState == GameState.Loose)
        {
            LooseGame();
        }

        if (gameState == GameState.Win)
        {
            WonGame();
        }
    }

    void PlaySound(int i)
    {
        // Leaving a playing clip alone keeps a held key from restarting it. Otherwise every other
        // source stops, so only one scene sound plays at a time.
        if (soundSources[i].isPlaying)
        {
            return;
        }

        foreach (var audioSource in soundSources)
        {
            audioSource.Stop();
        }

        soundSources[i].Play();
    }

    void IntroductionGame()
    {
        float axisH = Input.GetAxisRaw("Horizontal");
        // GetAxisRaw returns -1, 0 or 1 here, so any left or right press starts the game.
        if (Mathf.Abs(axisH) <=0)
        {
            return;
        }
        InitMotion(axisH);
        gameState = GameState.Game;
    }

    void LooseGame()
    {
        float axisV = Input.GetAxisRaw("Vertical");
        if(axisV > 0)
        {
            // Reloading recreates this component, so sceneId, cpt, hasMoved and won start fresh.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    void WonGame()
    {
        float axisV = Input.GetAxisRaw("Vertical");
        if(axisV > 0)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }


    }

    void NormalGame()
    {
        float axisH = Input.GetAxisRaw("Horizontal");

        // A release at the last index still takes the final step and wins. With three journey
        // sprites, sceneId is 2 after two steps, so releasing shows sprite 2 and wins.
        if (hasMoved && Mathf.Abs(axisH) <= 0 && !won)
        {
            if(sceneId >= journey.Length-1)
            {
                ChangeScene();
                return;
            }

            Die();
            return;
        }

        if (Mathf.Abs(axisH) <= 0)
        {
            return;
        }

        // With frameDelay 0.24, each step resets cpt to 0.24. At 60 fps about fifteen held frames
        // then pass before the next step.
        cpt -= Time.deltaTime;
        if (cpt > 0)
        {
            return;
        }
        cpt = frameDelay;

        ChangeScene();

    }

    void InitMotion(float _sens)
    {
        Vector3 scale = gameImage.GetComponent<RectTransform>().localScale;
        // A value of -1 mirrors the image horizontally and 1 leaves it unmirrored.
        scale.x = _sens;
        gameImage.GetComponent<RectTransform>().localScale = scale;

        musicSource.Stop();
        titre.SetActive(false);
        infoMove.SetActive(false);
        infoRestart.SetActive(false);


        hasMoved = true;

    }

    void Die()
    {
        soundSource.Stop();
        soundSource.PlayOneShot(loose);
        // Ending sprite and text are chosen by sceneId, the index of the next scene, so gameOvers
        // and texts need at least journey.Length - 1 entries.
        gameImage.sprite = gameOvers[sceneId];
        gameOverText.enabled = true;
        gameOverText.text = texts[sceneId];
        infoRestart.SetActive(true);
        gameState = GameState.Loose;
    }

    void ChangeScene()
    {
        gameImage.sprite = journey[sceneId];
        PlaySound(sceneId);
        sceneId++;
        // Here sceneId equals journey.Length, so the win text comes from index journey.Length - 1.
        if (sceneId > journey.Length - 1)
        {
            soundSource.Stop();
            soundSource.PlayOneShot(win);
            gameOverText.enabled = true;
            gameOverText.text = texts[sceneId - 1];
            infoRestart.SetActive(true);
            gameState = GameState.Win;
            won = true;
        }
    }
}
