using UnityEngine;
using UnityEngine.UI;

public class WinLoseHandler : MonoBehaviour
{
    public GameObject WinScreen;
    public GameObject LoseScreen;
    public float levelDuration;
    private float startTime;
    private bool gameOver;
    private CustomCursor customCursor;

    private void Start()
    {
        startTime = Time.time;
        gameOver = false;
        customCursor = FindObjectOfType<CustomCursor>();
    }

    private void Update()
    {
        // if game is won or lost, no need to check again
        if (gameOver) return;

        // Time is checked before lives, so if both hold in one frame only the win screen shows.
        if (Time.time - startTime >= levelDuration)
        {
            DisplayWin();
        }
        else if (UIController.Instance.lives <= 0)
        {
            DisplayLose();
        }
    }

    /// <summary>
    /// Stops every spawner in the scene so no more objects appear behind the end screen.
    /// </summary>
    private void endGameplay()
    {
        ObjectSpawner[] spawners = FindObjectsOfType<ObjectSpawner>();
        foreach (ObjectSpawner spawner in spawners)
        {
            spawner.endGame();
        }
    }

    public void DisplayWin()
    {
        endGameplay();
        WinScreen.SetActive(true);

        //Grab score text object
        Text scoreTextField = WinScreen.transform.Find("Panel/Vertical Container/Score text").GetComponent<Text>();
        scoreTextField.text = "" + UIController.Instance.score;
        SoundManagerScript.PlaySound("win");

        // Marks this level as completed under its name as key in PlayerPrefs; without a LevelInfo
        // the level is Level1, as elsewhere.
        string levelName = LevelInfo.Instance == null ? "Level1" : LevelInfo.Instance.LevelName;
        PlayerPrefs.SetInt(levelName, 1);
        Debug.Log(levelName + " was completed: " + PlayerPrefs.GetInt(levelName, 0));
        customCursor.changeToMenuCursor(true);
        // Set last, so Update keeps checking until the screen is fully set up.
        gameOver = true;
    }

    public void DisplayLose()
    {
        endGameplay();
        LoseScreen.SetActive(true);

        //Grab score text object
        Text scoreTextField = LoseScreen.transform.Find("Panel/Vertical Container/Score text").GetComponent<Text>();
        scoreTextField.text = "" + UIController.Instance.score;
        SoundManagerScript.PlaySound("lose");

        customCursor.changeToMenuCursor(true);
        gameOver = true;
    }
}
