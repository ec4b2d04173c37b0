using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class UIController : MonoBehaviour
{

    public int maxLevels = 3;

    public static UIController Instance;

    public Text scoreText;
    public Text livesText;

    public int score { get; private set; }
    public int lives { get; private set; }

    private bool lifeCountToggle = false;

    public Button nextLevelButton;
    public Animator lifeTextAnimator;
    // Start is called before the first frame update
    void Start()
    {
        if (Instance == null)
        {
            // Destroy(this) removes only this component, not its GameObject.
            Instance = this;
        } else
        {
            Destroy(this);
        }
        score = 0;
        lives = 3;
        // Adding zero pushes the starting values into the text fields.
        AddScore(0);
        AddLives(0);

        string currentLevel = LevelInfo.Instance == null ? "Level1" : LevelInfo.Instance.LevelName;
        // Keeps only the digits of the level name, e.g. "Level2" gives "2"; a name without digits
        // makes int.Parse throw.
        string number = Regex.Replace(currentLevel, "[^0-9]+", string.Empty);

        int level = int.Parse(number) + 1;

        if (level <= maxLevels)
        {
            //Modifier event listener to nextLevelButton
            nextLevelButton.onClick.AddListener(delegate () {
                // The same scene is reloaded and reads the new level name from LevelInfo to set
                // itself up; one is made, as the menu would, where the scene was opened without it.
                if (LevelInfo.Instance == null) new GameObject("Level info").AddComponent<LevelInfo>();
                LevelInfo.Instance.LevelName = "Level" + level;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            });
        } else
        {
            nextLevelButton.interactable = false;
        }        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnMissObject()
    {
        // A life is lost only on every second miss, so two misses cost one life.
        if(lifeCountToggle)
        {
            AddLives(-1);
        }

        lifeCountToggle = !lifeCountToggle;
    }

    public void AddScore(int amount)
    {
        score = score + amount;
        scoreText.text = score.ToString();
    }

    public void AddLives(int amount)
    {
        if(amount < 0)
        {
            // Plays the loss animation before the count changes; gains play nothing.
            lifeTextAnimator.SetTrigger("LossLife");
        }
        lives = lives + amount;

        livesText.text = lives.ToString();
    }

    public void OnClickMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    public void OnClickRetry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
