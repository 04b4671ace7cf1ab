using UnityEngine;

/// <summary>
/// Level badge of the main menu. FishestoLevel counts the fish caught in the current level and
/// quantities[level] is how many that level needs (index 0 to 98; level 99 and above reuse 98).
/// The level code and the developer level-up store the level one below the target with a full
/// count, so CheckLevelUp lands on the target.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public int[] quantities;
    public EasyFontTextMesh levelText;

    /// <summary>
    /// A full count raises the level by one and starts the new level's count at 0; level 99 is the
    /// last.
    /// </summary>
    public void CheckLevelUp()
    {
        int level = EncryptedPlayerPrefs.GetInt("Level");
        if (level < 99 && EncryptedPlayerPrefs.GetInt("FishestoLevel") >= quantities[level])
        {
            EncryptedPlayerPrefs.SetInt("Level", level + 1);
            EncryptedPlayerPrefs.SetInt("FishestoLevel", 0);
        }

        levelText.Text = EncryptedPlayerPrefs.GetInt("Level").ToString();
    }
}
