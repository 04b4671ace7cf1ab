/*
 * Updates the achievement screen from saved progress. Each of the nine rows pairs a progress key
 * in PPAchievements with five tier thresholds and five rewards, all matched by index.
 * AchievementProgressLogic first refreshes the fish and treasure percentages through
 * CheckPorcentages, then reads each row's tier counter MasteryAchievement{n} and sets its button
 * to claimable, locked or finished. Awake must run first, because it creates the per-row counters
 * that the later reads rely on.
 */
using UnityEngine;

public class AchievementVerifier : MonoBehaviour {

    private float value;

    public Material pixelPerfect;
    public Material blackWhite;
    public SpriteRenderer notifLevelButton;
    public EasyFontTextMesh fishCollectionText;
    public EasyFontTextMesh fishNumberText;

    /// <summary>
    /// The order of these keys must match the rows of achievementsValues and rewardsValues, and the
    /// achievementButtons array.
    /// </summary>
    string[] PPAchievements = {"DaysLogged","Level","FishPorcentage","TotalCapture","CatCollection","GearUnlock","RepairGear","TotalBait","TreasurePorcentage"};

    /// <summary>
    /// Each row holds the five tier thresholds for its achievement. The column is the current
    /// MasteryAchievement tier, from 0 to 4.
    /// </summary>
    int[,] achievementsValues = {
        {7,  20, 35, 50, 70}, 
        {10, 25, 50, 75, 99}, 
        {10, 25, 50, 75, 100}, 
        {25, 75, 150,400, 900},
        {2,  4,  6,  8,  9},
        {3,  7,  15, 24, 36}, 
        {1,  5,  25, 50, 100}, 
        {50, 100,200,350, 500},
        {10, 25, 50, 75, 100}
    };  

    /// <summary>
    /// The rewards use the same row and column layout as achievementsValues. The reward for a tier
    /// is shown and paid once that tier's threshold is reached.
    /// </summary>
    int[,] rewardsValues = {
        {5,  10, 15, 20, 25}, 
        {5,  10, 20, 35, 50}, 
        {3,  5,  10, 15, 20}, 
        {1000,3000,5000,10000,20000}, 
        {1000,2000,3000,5000,10000}, 
        {1000,2000,3000,5000,10000}, 
        {1000,2000,3000,5000,10000}, 
        {1000,2000,3000,5000,10000},
        {3,  5,  10, 15, 20}
    };

    /// <summary>
    /// These are the x scales of the progress bar's cover: 7 at zero progress, shrinking to 0 when
    /// the tier is complete.
    /// </summary>
    Vector3 EmptyBar = new Vector3(7f,  0.55f , 1);
    Vector3 fullBar  = new Vector3(0f,  0.55f , 1);
    static AchievementVerifier _instance;

    public static AchievementVerifier Instance {
        get { return _instance; }
        set {
            // The setter only replaces the instance when a different object is assigned.
            if(value != _instance) {
                _instance = value;
            }
        }
    }


    /// <summary>
    /// Only the first instance becomes Instance. Later instances still run the key setup below.
    /// </summary>
    void Awake() {
        if (Instance == null)
            Instance = this;

        EncryptedPlayerPrefs.Init();

        // Creates the zeroed MasteryAchievement1–9 and MaxLevel1–9 keys, one pair per achievement
        // row, so first-run reads start at tier 0. Existing keys are left untouched.
        for(int i=1; i < 10 ; i++){
            if( !EncryptedPlayerPrefs.HasKey("MasteryAchievement"+i) ){
                EncryptedPlayerPrefs.SetInt("MasteryAchievement"+i,0);
            }
            if( !EncryptedPlayerPrefs.HasKey("MaxLevel"+i) ){
                EncryptedPlayerPrefs.SetInt("MaxLevel"+i,0);
            }
        }

    }

    /// <summary>
    /// Derives FishPorcentage and TreasurePorcentage from the saved digit strings, stores them, and
    /// writes the fish collection labels.
    /// </summary>
    void CheckPorcentages(){
        int countFishes = 0;
        string NumbersFish = EncryptedPlayerPrefs.GetString("FishNumbers");
        for(int i = 0; i < NumbersFish.Length; i++){
            // Any nonzero digit counts as a collected fish.
            if((int)char.GetNumericValue(NumbersFish[i])!=0){
                countFishes++;
            }
        }
        // The division runs on ints before the result is stored as a float. For example, 3 fish
        // out of 8 gives 300/8 = 37, not 37.5.
        float collecionPorcentage = countFishes * 100 / NumbersFish.Length;
        EncryptedPlayerPrefs.SetInt("FishPorcentage", (int)collecionPorcentage);

        int countTreasures = 0;
        float treasurePorcentage = 0;
        string NumberFish = EncryptedPlayerPrefs.GetString("FishNumbers");
        string NumbersTreasures = EncryptedPlayerPrefs.GetString("Treasures");
        for(int i = 0; i < NumbersTreasures.Length; i++){
            // Only the digit 1 counts as a found treasure.
            if((int)char.GetNumericValue(NumbersTreasures[i])==1){
                countTreasures++;
            }
        }
        treasurePorcentage = countTreasures * 100 / NumbersTreasures.Length;
        EncryptedPlayerPrefs.SetInt("TreasurePorcentage", (int)treasurePorcentage);

        fishCollectionText.Text = LocalizationText.GetText("FishCollection") + " " + collecionPorcentage + "%";
        fishNumberText.Text = countFishes + "/" + EncryptedPlayerPrefs.GetString("FishNumbers").Length;
    }


    public GameObject[] achievementButtons;
    public void AchievementProgressLogic(){
        // The percentages must be refreshed first, because rows 2 and 8 read them below.
        CheckPorcentages();

        for(int i = 0; i < 9; i++){

            // A tier of 4 or less means a threshold remains. Higher tiers go to the finished
            // branch.
            if(EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1)) <= 4){

                //Hacer que el nivel pueda ser cobrado.
                if(EncryptedPlayerPrefs.GetInt(PPAchievements[i])  >= achievementsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))]
                && EncryptedPlayerPrefs.GetInt("MaxLevel"+(i+1)) == 0){
                    notifLevelButton.enabled = true;
                    // The collider is enabled only in this branch, and it is what makes the button
                    // clickable.
                    achievementButtons[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                    achievementButtons[i].transform.GetChild(0).GetChild(0).localScale = fullBar;
                    achievementButtons[i].transform.GetChild(2).GetComponent<Animator>().SetBool("Toing",true);

                    achievementButtons[i].transform.GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                    achievementButtons[i].transform.GetChild(2).GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                    achievementButtons[i].transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
                    achievementButtons[i].transform.GetChild(2).GetChild(3).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Claim");

                    // The button is handed the reward for the current tier, so it knows what to
                    // pay when claimed.
                    achievementButtons[i].transform.GetComponent<AchievementButton>().priceAchievement = rewardsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))];

                    // Some language settings get a smaller font size for the claim label.
                    if( PlayerPrefs.GetInt("language") == 9 || PlayerPrefs.GetInt("language") == 5){
                        achievementButtons[i].transform.GetChild(2).GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.23f;
                    }else{
                        achievementButtons[i].transform.GetChild(2).GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.27f;
                    }

                }else if(
                    EncryptedPlayerPrefs.GetInt(PPAchievements[i]) < achievementsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))]
                    && EncryptedPlayerPrefs.GetInt("MaxLevel"+(i+1)) == 0){

                        // At tier 0 the cover starts at 6.93 instead of 7.
                        if(EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1)) == 0){
                            value = 6.93f;
                        }else{
                            value = 7f;
                        }

                    achievementButtons[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                    // The cover shrinks linearly with progress and is clamped to the range 0 to
                    // value. For example, with value 7, a threshold of 20 and progress 10, the
                    // result is 7 - (7/20)·10 = 3.5.
                    achievementButtons[i].transform.GetChild(0).GetChild(0).localScale = new Vector3(Mathf.Clamp( value - (value / achievementsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))]) * EncryptedPlayerPrefs.GetInt(PPAchievements[i]), 0, value),0.55f , 1);
                    achievementButtons[i].transform.GetChild(2).GetComponent<Animator>().SetBool("Toing",false);


                    
                    achievementButtons[i].transform.GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    achievementButtons[i].transform.GetChild(2).GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    achievementButtons[i].transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                    achievementButtons[i].transform.GetChild(2).GetChild(3).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Locked");

                    if( PlayerPrefs.GetInt("language") == 1 ||PlayerPrefs.GetInt("language") == 2 || PlayerPrefs.GetInt("language") == 6 || PlayerPrefs.GetInt("language") == 5){
                                    achievementButtons[i].transform.GetChild(2).GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.21f;
                    }else{
                        achievementButtons[i].transform.GetChild(2).GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.27f;
                    }
                }
                

                // Rows 2 and 8 show the stored percentages, so "%" is appended to their labels.
                if(i == 2 || i == 8){
                    achievementButtons[i].transform.GetChild(0).GetChild(1).GetComponent<EasyFontTextMesh>().Text 
                    = EncryptedPlayerPrefs.GetInt(PPAchievements[i]) + "/" 
                    + achievementsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))] + "%";
                }else{
                    achievementButtons[i].transform.GetChild(0).GetChild(1).GetComponent<EasyFontTextMesh>().Text = 
                    EncryptedPlayerPrefs.GetInt(PPAchievements[i]) + "/"  
                    + achievementsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))];
                }


                // The reward label uses "N0" formatting, which adds group separators, for example
                // "x10,000".
                achievementButtons[i].transform.GetChild(2).GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().Text = 
                "x" + rewardsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))].ToString("N0");

            }else{
                // Finished branch: the tier is past 4. The row is made unclickable and its lock
                // and reward parts are hidden.
                achievementButtons[i].transform.GetComponent<BoxCollider2D>().enabled = false;


                //Pone el indicador del Arco al máximo, y le quita el candado y su animación.
                achievementButtons[i].transform.GetChild(0).GetChild(0).localScale = fullBar;
                achievementButtons[i].transform.GetChild(2).GetComponent<Animator>().SetBool("Toing",false);
                achievementButtons[i].transform.GetChild(2).GetChild(0).GetComponent<SpriteRenderer>().sharedMaterial = blackWhite;
                
                
                achievementButtons[i].transform.GetChild(2).GetChild(1).localPosition = Vector3.zero;
                achievementButtons[i].transform.GetChild(2).GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial  = blackWhite;
                achievementButtons[i].transform.GetChild(2).GetChild(2).gameObject.SetActive(false);
                achievementButtons[i].transform.GetChild(2).GetChild(2).GetComponent<SpriteRenderer>().sharedMaterial  = blackWhite;
                achievementButtons[i].transform.GetChild(2).GetChild(3).gameObject.SetActive(false);
                achievementButtons[i].transform.GetChild(2).GetChild(4).gameObject.SetActive(false);
                

                if(i == 2 || i == 8){
                    // The labels here use tier-1, which is the last tier reached, so they show the
                    // final threshold and reward.
                    achievementButtons[i].transform.GetChild(0).GetChild(1).GetComponent<EasyFontTextMesh>().Text 
                    = EncryptedPlayerPrefs.GetInt(PPAchievements[i]) + "/" 
                    + achievementsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))-1] + "%";
                }else{
                    achievementButtons[i].transform.GetChild(0).GetChild(1).GetComponent<EasyFontTextMesh>().Text = 
                    EncryptedPlayerPrefs.GetInt(PPAchievements[i]) + "/"  
                    + achievementsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))-1];
                }
                achievementButtons[i].transform.GetChild(2).GetChild(4).GetChild(0).GetComponent<EasyFontTextMesh>().Text = 
                "x" + rewardsValues[i,EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1))-1].ToString("N0");
        
            }

            // One star per completed tier is turned white. The tier count must not exceed the
            // number of star children.
            for(int star = 0; star < EncryptedPlayerPrefs.GetInt("MasteryAchievement"+(i+1)); star++){
                achievementButtons[i].transform.GetChild(1).GetChild(star).GetComponent<SpriteRenderer>().color = Color.white;
            }


        }
    }
}
