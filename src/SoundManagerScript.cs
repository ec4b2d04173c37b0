/*
 * Loads every sound effect and music clip from a Resources folder into static fields when the
 * component starts, then lets any code trigger audio through the static PlaySound by passing a
 * name string. Effects go out as one-shots on one AudioSource so they overlap, while music swaps
 * the clip on a second, looping source so only one track plays at a time. Since the clips and
 * sources are static, PlaySound works only after Start has run on an instance in the scene, and a
 * later instance's Start overwrites them.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour
{
    /// <summary>
    /// Static so PlaySound can reach them without an instance reference; Start fills them, and
    /// Resources.Load leaves a field null when no asset has the given path.
    /// </summary>
    public static AudioClip breakingSound1, breakingSound2, breakingSound3, breakingSound4, breakingSound5;
    public static AudioClip wandFlick1, wandFlick2, wandFlick3;
    public static AudioClip swordSwing1, swordSwing2, swordSwing3, swordSwing4;
    public static AudioClip winJingle, lossJingle, hitSound1, hitSound2;
    public static AudioClip repairSound;

    public static AudioClip menuTheme;
    public static AudioClip level1music;
    public static AudioClip level2music;

    /// <summary>
    /// Effects source: PlayOneShot calls on it layer over each other instead of cutting one another
    /// off.
    /// </summary>
    static AudioSource audioSrc;
    /// <summary>
    /// Music source, set to loop in Start; GetComponentInChildren checks this GameObject before its
    /// children, so which AudioSource it returns depends on where the components sit.
    /// </summary>
    static AudioSource musicSrc;

    // Start is called before the first frame update
    void Start()
    {
        //Fire magic sound
        wandFlick1 = Resources.Load<AudioClip>("Mage_Wand_Flick1");
        wandFlick2 = Resources.Load<AudioClip>("Mage_Wand_Flick2");
        wandFlick3 = Resources.Load<AudioClip>("Mage_Wand_Flick3");

        //Game outcome jingles
        winJingle = Resources.Load<AudioClip>("Win_Sound");
        lossJingle = Resources.Load<AudioClip>("Lose_Sound");

        //Restore item menu option sound
        repairSound = Resources.Load<AudioClip>("Repair_Snap_02");

        //Break sounds for types of destructible objects
        breakingSound1 = Resources.Load<AudioClip>("Wood_Break_01");
        breakingSound2 = Resources.Load<AudioClip>("Wood_Break_04");
        breakingSound3 = Resources.Load<AudioClip>("Wood_Break_06");
        breakingSound4 = Resources.Load<AudioClip>("Ceramic_Smash_02");
        breakingSound5 = Resources.Load<AudioClip>("Ceramic_Smash_04");

        //Sword swing sounds
        swordSwing1 = Resources.Load<AudioClip>("Sword_Swing_01");
        swordSwing2 = Resources.Load<AudioClip>("Sword_Swing_03");
        swordSwing3 = Resources.Load<AudioClip>("Sword_Swing_06");
        swordSwing4 = Resources.Load<AudioClip>("Sword_Swing_09");

        //Generic hit sounds
        hitSound1 = Resources.Load<AudioClip>("Hit_1");
        hitSound2 = Resources.Load<AudioClip>("Hit_2");

        //Themes
        menuTheme = Resources.Load<AudioClip>("Music_MenuTheme");
        level1music = Resources.Load<AudioClip>("Music_Level1");
        level2music = Resources.Load<AudioClip>("Music_Level2");

        //Audiosources
        audioSrc = GetComponent<AudioSource>();
        musicSrc = GetComponentInChildren<AudioSource>();
        // Looping keeps menu and level music repeating until PlaySound swaps in another track.
        musicSrc.loop = true;
    }

    /// <summary>
    /// Picks the clip by name; a name matching no case plays nothing and raises no error.
    /// </summary>
    public static void PlaySound(string clip)
    {
        switch (clip)
        {
            //Music clips
            case "menuTheme":
                // Assigning a new clip and calling Play replaces the current track and starts it
                // from the beginning.
                musicSrc.clip = menuTheme;
                musicSrc.Play();
                break;

            case "level1music":
                musicSrc.clip = level1music;
                musicSrc.Play();
                break;

            case "level2music":
                musicSrc.clip = level2music;
                musicSrc.Play();
                break;

            case "hitItem":
                // Both hit clips start in the same frame, layered into one sound at slightly
                // different volumes.
                audioSrc.PlayOneShot(hitSound1, 0.8f);
                audioSrc.PlayOneShot(hitSound2, 0.9f);
                break;

            case "flick":
                System.Random r2 = new System.Random();
                // The upper bound of Next is exclusive, so Next(1, 4) yields 1, 2 or 3, one per
                // flick clip; for example, 2 plays wandFlick2.
                int random2 = r2.Next(1, 4);
                if (random2 == 1)
                {
                    audioSrc.PlayOneShot(wandFlick1, 0.9f);
                }
                if (random2 == 2)
                {
                    audioSrc.PlayOneShot(wandFlick2, 0.9f);
                }
                if (random2 == 3)
                {
                    audioSrc.PlayOneShot(wandFlick3, 0.9f);
                }
                break;
            case "break":
                System.Random r1 = new System.Random();
                // Next(1, 6) gives 1 to 5, matching the five break clips.
                int random1 = r1.Next(1, 6);
                if (random1 == 1)
                {
                    audioSrc.PlayOneShot(breakingSound1, 0.7f);
                }
                if (random1 == 2)
                {
                    audioSrc.PlayOneShot(breakingSound2, 0.7f);
                }
                if (random1 == 3)
                {
                    audioSrc.PlayOneShot(breakingSound3, 0.7f);
                }
                if (random1 == 4)
                {
                    audioSrc.PlayOneShot(breakingSound4, 0.7f);
                }
                if (random1 == 5)
                {
                    audioSrc.PlayOneShot(breakingSound5, 0.7f);
                }
                break;
            case "swordSwing":
                System.Random r = new System.Random();
                // Next(1, 5) gives 1 to 4, one per swing clip.
                int random = r.Next(1, 5);

                if (random == 1)
                {
                    audioSrc.PlayOneShot(swordSwing1, 0.7f);
                }
                if (random == 2)
                {
                    audioSrc.PlayOneShot(swordSwing2, 0.7f);
                }
                if (random == 3)
                {
                    audioSrc.PlayOneShot(swordSwing3, 0.7f);
                }
                if (random == 4)
                {
                    audioSrc.PlayOneShot(swordSwing4, 0.7f);
                }
                break;
            case "win":
                audioSrc.PlayOneShot(winJingle, 1);
                break;
            case "lose":
                audioSrc.PlayOneShot(lossJingle, 1);
                break;
            case "repair":
                audioSrc.PlayOneShot(repairSound, 1);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
