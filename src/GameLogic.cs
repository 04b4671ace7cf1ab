using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One common fish of the collection: its puppet parts (names, positions, sprites, sorting
/// layers), whether parts named "Right"/"Left" are mirrored, and its climate (1 based).
/// </summary>
[System.Serializable]
public class FishData
{
    public string[] partName;
    public Vector3[] assetsPositions;
    public Sprite[] sprites;
    public int[] sortLayer;
    public bool isMirrored;
    public bool isMirrored2;
    public int climateNumber;
}

/// <summary>
/// One treasure of the collection.
/// </summary>
[System.Serializable]
public class TreasureData
{
    public Sprite img;
}

/// <summary>
/// The main game object, woken by the splash (FishBuild) when the main menu shows. It holds the
/// fish and treasure lists, the tutorial balloons and texts, and runs the music loop.
/// </summary>
public class GameLogic : MonoBehaviour
{
    public static GameLogic Instance;

    /// <summary>
    /// Common fishes in "FishNumbers" order; the 11 legendaries follow them in that string.
    /// </summary>
    public List<FishData> fishes = new List<FishData>();
    public List<TreasureData> treasures = new List<TreasureData>();

    /// <summary>
    /// The cat's tutorial balloons, indexed by the dialogue node's balloon size.
    /// </summary>
    public GameObject[] balloons;
    public TutorialConversation tutorialTexts;

    public ClimateLogic climateLogic;

    /// <summary>
    /// The running music loop; MusicSFX replaces it with a fresh one when the music goes on.
    /// </summary>
    public IEnumerator musicLoop;

    void Awake()
    {
        Instance = this;
        // The dialogue file follows the saved "language", so it is read once the language is set.
        tutorialTexts = new TutorialConversation();
        tutorialTexts.LoadDialogueTree();
    }

    void Start()
    {
        musicLoop = MusicLoop();
        StartCoroutine(musicLoop);
    }

    /// <summary>
    /// Plays the music on the main camera's child 0 source, again each time it ends, while
    /// "music" is on.
    /// </summary>
    public IEnumerator MusicLoop()
    {
        AudioSource music = Camera.main.transform.GetChild(0).GetComponent<AudioSource>();
        while (PlayerPrefs.GetInt("music") == 1)
        {
            music.Play();
            yield return new WaitWhile(() => music.isPlaying);
        }
    }

    /// <summary>
    /// Back to a weather climate once an event is over: the clear one, 1 by day (06:00 to 17:59)
    /// and 2 by night, as ChangeClimate numbers them, then applied.
    /// </summary>
    public void StartClimate()
    {
        EncryptedPlayerPrefs.SetInt("ActualClimate", ClimateLogic.Day() ? 1 : 2);
        climateLogic.ChangeComponents();
    }

    /// <summary>
    /// Today's fishes are the five common fishes kept in DailyFishes0..4. A slot that is empty,
    /// or whose fish has been caught since, gets a fish not caught yet and not already among
    /// them; when every fish is caught the slots stay as they are.
    /// </summary>
    public void CheckCaughtDaily()
    {
        string fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers");
        List<int> notCaught = new List<int>();

        for (int i = 0; i < fishes.Count; i++)
        {
            if (fishNumbers[i] == '0')
                notCaught.Add(i);
        }
        for (int i = 0; i < 5; i++)
        {
            if (EncryptedPlayerPrefs.HasKey("DailyFishes" + i))
                notCaught.Remove(EncryptedPlayerPrefs.GetInt("DailyFishes" + i));
        }

        for (int i = 0; i < 5; i++)
        {
            if ((!EncryptedPlayerPrefs.HasKey("DailyFishes" + i) || fishNumbers[EncryptedPlayerPrefs.GetInt("DailyFishes" + i)] != '0') && notCaught.Count > 0)
            {
                int fish = notCaught[Random.Range(0, notCaught.Count)];
                notCaught.Remove(fish);
                EncryptedPlayerPrefs.SetInt("DailyFishes" + i, fish);
            }
        }
    }
}
