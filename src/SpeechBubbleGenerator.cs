using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// Level1 plays the first maxDialoguesAtStart lines in order, each dialogueTime seconds apart;
/// afterwards, and on other levels, random lines appear at random intervals.
/// </summary>
public class SpeechBubbleGenerator : MonoBehaviour
{
    public string[] dialogues;
    public bool shouldShowConvoAtStart = false;
    public int maxDialoguesAtStart;
    public int startDialogueCount = 0;
    public int dialogueTime;

    public GameObject speechPrefab;
    public GameObject canvas;
    private delegate void functionDelegate();
    public float randomSpeechTime;
    public float randomSpeechTimeMax;
    public float randomSpeechTimeMin;
    public float timeKeeper = 0.0f;
    private string previousDialogue = "";
    private string currentDialogue = "";

    // Use this for initialization
    void Start()
    {
        //Demo convo. 
        string currentLevel = LevelInfo.Instance == null ? "Level1" : LevelInfo.Instance.LevelName;
        if("Level1" == currentLevel)
        {
            // Holds off the random bubbles until the opening sequence is well over; e.g. 3 lines
            // at 4 seconds each gives 24 seconds.
            randomSpeechTime = maxDialoguesAtStart * dialogueTime * 2;
        

            //setup first initial convo, after that dialogues spawn at random.
            StartCoroutine(WaitFor(dialogueTime, () =>
            {
                generateSpeechBubble(dialogues[startDialogueCount]);
            }));
        }
        else
        {
            // set time for the first dialogue
            randomSpeechTime = Random.Range(randomSpeechTimeMin, randomSpeechTimeMax);
        }               
    }

    /// <summary>
    /// Waits in whole one-second steps, so wait counts seconds and zero or less runs the action on
    /// the next frame.
    /// </summary>
    IEnumerator WaitFor(int wait, functionDelegate sayThis)
    {
        if (startDialogueCount > maxDialoguesAtStart)
        {
            // yield return null only skips a frame; the coroutine still continues afterwards.
            yield return null;
        }

        while (wait > 0)
        {
            yield return new WaitForSeconds(1);
            wait--;
        }
        //The parameter function is executed after the wait period.
        //By passing functions as parameters, only one "WaitFor" function is needed for speech bubbles and destroying speech bubbles,
        //as the functions defer in how to handle things after the wait is completed.
        sayThis();
        // Counted after the bubble is shown so the next scheduled line uses the next index.
        startDialogueCount += 1;

        // Each run schedules the next, giving a chain of maxDialoguesAtStart bubbles.
        if (startDialogueCount < maxDialoguesAtStart)
        {
            StartCoroutine(WaitFor(dialogueTime, () =>
            {
                // The lambda reads startDialogueCount when it runs, not when it is created.
                generateSpeechBubble(dialogues[startDialogueCount]);
            }));
        }
        
    }

    private void generateSpeechBubble(string message)
    {
        GameObject dialogue = Instantiate(speechPrefab);
        Text dialogueText = dialogue.transform.Find("Speech text").GetComponent<Text>();
        dialogueText.text = message;
        // Passing false keeps the prefab's local layout instead of its world position.
        dialogue.transform.SetParent(canvas.transform, false);
        //destroy dialogue after set amound of time
        Destroy(dialogue, dialogueTime);
    }

    // Update is called once per frame
    void Update()
    {
        timeKeeper += Time.deltaTime;
        // Only when a line other than the last one shown remains from startDialogueCount onward.
        if (timeKeeper > randomSpeechTime && System.Array.FindIndex(dialogues, startDialogueCount, d => d != previousDialogue) >= 0)
        {
            // Retries until the pick differs from the last one shown.
            while (previousDialogue == currentDialogue)
            {
                // Random lines start at startDialogueCount, so lines already used by the opening
                // sequence are not repeated.
                int index = Random.Range(startDialogueCount, dialogues.Length);
                currentDialogue = dialogues[index];

            }
            generateSpeechBubble(currentDialogue);
            previousDialogue = currentDialogue;
            randomSpeechTime = Random.Range(randomSpeechTimeMin, randomSpeechTimeMax);
            timeKeeper = 0.0f;
        }
    }
}
