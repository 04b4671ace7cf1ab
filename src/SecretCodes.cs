/*
 * Redeems eight-character reward codes typed into an InputField and applies the matching reward to
 * values stored through EncryptedPlayerPrefs. Every change to the text runs ValueChangeCheck,
 * which compares the text with each entry of codesWinner. The index of a matching entry becomes
 * choose, and the stored UsedCode value for that index decides whether CorrectCode or AlreadyUsed
 * runs. CorrectCode branches on choose to grant currency, VIP points, gear, a cat, levels,
 * power-up charges, single fish or a full unlock, and marks the code as used by storing
 * actualNumberCode; several branches also rewrite the slot keys PossibleCaptureFish,
 * PossibleLevelFish and PossibleTreasure from lists held here or on iapManager, then call
 * levelButton, the power-up buttons and AchievementVerifier.Instance after writing. Start must run
 * first, because it hooks the listener, finds the placeholder Text and seeds UsedCode0 to
 * UsedCode19 with 0 where they are absent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;

/// <summary>
/// Codigos para premios
/// </summary>
public class SecretCodes : MonoBehaviour
{
	/// <summary>
	/// El numero que debe aparecer luego de que un codigo sea activo, para que no pueda usarse mas de una vez
	/// </summary>
	readonly int actualNumberCode= 7;

    /// <summary>
    /// Error con el codigo
    /// </summary>
    string errorCode = "T.T";

    /// <summary>
    /// Elige el codigo
    /// </summary>
    int choose;

    /// <summary>
    /// Espacio donde pones el codigo
    /// </summary>
    public InputField codeText;

    /// <summary>
    /// Necesario para subir de nivel
    /// </summary>
    public LevelButton levelButton;

    /// <summary>
    /// Necesario para crear powerups sueltos
    /// </summary>
    public GameLogic gameLogic;

    /// <summary>
    /// Necesario para desbloquear algunas cosas de la tienda
    /// </summary>
    public IAPManager iapManager;

    /// <summary>
    /// Unlockear el logro del Gato ;v
    /// </summary>
    public AchievementButton catUnlocked;

    /// <summary>
    /// Unlockear el logro de los equipos
    /// </summary>
    public AchievementButton gearUnlocked;

    /// <summary>
    /// Unlockear la powerup1
    /// </summary>
    public PowerUpButton powerUp1;

    /// <summary>
    /// Unlockear la powerup2
    /// </summary>
    public PowerUpButton powerUp2;

    /// <summary>
    /// Unlockear la powerup3
    /// </summary>
    public PowerUpButton powerUp3;

    /// <summary>
    /// Unlockear la powerup4
    /// </summary>
    public PowerUpButton powerUp4;

    /// <summary>
    /// Unlockear la powerup5
    /// </summary>
    public PowerUpButton powerUp5;

    /// <summary>
    /// Unlockear la powerup6
    /// </summary>
    public PowerUpButton powerUp6;

    /// <summary>
    /// Unlockear la powerup7
    /// </summary>
    public PowerUpButton powerUp7;

    /// <summary>
    /// Unlockear la powerup8
    /// </summary>
    public PowerUpButton powerUp8;

    /// <summary>
    /// Unlockear la powerup10
    /// </summary>
    public PowerUpButton powerUp10;

    /// <summary>
    /// Lista de peces no atrapados
    /// </summary>
    [HideInInspector] public List<int> noCaughtFishes;

    /// <summary>
    /// La explicacion del codigo
    /// </summary>
    private Text placeholder;

    /// <summary>
    /// Todos los codigos posibles
    /// </summary>
    [SerializeField] private string[] codesWinner =
    {
        "12377495", "76761223", "12976306", "33517615","05546680",
        "62305239", "28494233", "36232117", "26743456", "42699410",
        "70791473", "35004196", "52640131", "74926108", "43629747",
		"31233134", "70229725", "18937727", "68506220", "89278657",
		"24851475", "50953774", "04102326", "02983630", "01072737",
		"47301066", "33528302", "43761357", "47100746", "57073989",
		"09096811", "33951997", "89208917", "20913880", "82300584",
		"65509213"
    };

	/// <summary>
	/// Nos fijamos si el codigo final es correcto
	/// </summary>
	void Start ()
	{
		//Confirmamos el codigo
		codeText.onValueChanged.AddListener(a => 
		{
			// The listener ignores the text passed to it, because ValueChangeCheck reads
			// codeText.text itself. It fires on every change, including the assignments this class
			// makes (null, ":D", ":(", empty), so those re-enter ValueChangeCheck; none of them is
			// eight characters long, so they stop at the length test.
			ValueChangeCheck();
		});

        //Referencia del placeholder
        placeholder = gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>();

        //Lista por si hay algun codigo no usado aun
        for (int a = 0; a < 20; a++)
        {
			//Comprobamos si ya se uso el Codigo
			if (!EncryptedPlayerPrefs.HasKey("UsedCode" + a))
			{
				//NO se uso, entonces lo reiniciamos
				EncryptedPlayerPrefs.SetInt("UsedCode" + a, 0);
			}
			
        }
    }

	/// <summary>
	/// Codigo correcto
	/// </summary>
	/// <returns></returns>
	IEnumerator CorrectCode()
	{
        //Evitamos que la moneda se mueva directamente hacia la posicion del texto de moneda
        CoinParticle.direct = false;

        // choose holds the index in codesWinner that ValueChangeCheck matched, and each branch
        // below is the reward for one index. Branches 0 to 6 wait one second before the shared
        // cleanup after the branches, while branches 7 onward never yield, so for them the whole
        // coroutine finishes inside the StartCoroutine call.
        if (choose == 0)
		{
			// Feedback goes to both the input text and its placeholder; only the placeholder is
			// emptied again after the branches.
			codeText.text = ":D";
			placeholder.text = ":D";
			// The coin burst starts at the world position of the first child, the same object
			// whose own child supplies the placeholder Text; CoinParticle.direct was cleared at
			// the top of the coroutine before this emission.
			CoinParticle.particlePosition = transform.GetChild(0).position;
			CoinParticle.CallNonStaticEmission(200, 2);
			// Storing actualNumberCode under this code's key is what makes ValueChangeCheck send a
			// later entry of the same code to AlreadyUsed; the branches below store it under their
			// own keys in the same way.
			EncryptedPlayerPrefs.SetInt("UsedCode0", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Coins and jewels are read and written back with the reward added, so the grant
			// stacks on the current balance; for example 300 coins become 1300 here.
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 1000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 15);
			// The one-second wait leaves ":D" in the placeholder before the cleanup after the
			// branches sets it to empty.
			yield return new WaitForSeconds(1);
		}
		//active (1)
		else if (choose == 1)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			CoinParticle.particlePosition = transform.GetChild(0).position;
			CoinParticle.CallNonStaticEmission(200, 2);
			EncryptedPlayerPrefs.SetInt("UsedCode1", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Same reward shape as the branch above; branches 0 to 6 differ only in the coin and
			// jewel amounts and the UsedCode key they write.
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 2000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 30);
			yield return new WaitForSeconds(1);
		}
		//active (2)
		else if (choose == 2)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			CoinParticle.particlePosition = transform.GetChild(0).position;
			CoinParticle.CallNonStaticEmission(200, 2);
			EncryptedPlayerPrefs.SetInt("UsedCode2", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 5000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 60);
			yield return new WaitForSeconds(1);
		}
		//active (3)
		else if (choose == 3)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			CoinParticle.particlePosition = transform.GetChild(0).position;
			CoinParticle.CallNonStaticEmission(200, 2);
			EncryptedPlayerPrefs.SetInt("UsedCode3", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 9000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 90);
			yield return new WaitForSeconds(1);
		}
		//active (4)
		else if (choose == 4)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			CoinParticle.particlePosition = transform.GetChild(0).position;
			CoinParticle.CallNonStaticEmission(200, 2);
			EncryptedPlayerPrefs.SetInt("UsedCode4", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 12000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 200);
			yield return new WaitForSeconds(1);
		}
		//active (5)
		else if (choose == 5)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			CoinParticle.particlePosition = transform.GetChild(0).position;
			CoinParticle.CallNonStaticEmission(200, 2);
			EncryptedPlayerPrefs.SetInt("UsedCode5", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 25000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 400);
			yield return new WaitForSeconds(1);
		}
		//active (6)
		else if (choose == 6)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			CoinParticle.particlePosition = transform.GetChild(0).position;
			CoinParticle.CallNonStaticEmission(200, 2);
			EncryptedPlayerPrefs.SetInt("UsedCode6", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 50000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 800);
			yield return new WaitForSeconds(1);
		}
		//active (7)
		else if (choose == 7)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			// This reward grants VIP points, cat 9, the Rod6 and Line6 gear in all three slots and
			// an achievement report, with no coin burst and no wait.
			EncryptedPlayerPrefs.SetInt("UsedCode7", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// VIPMember is raised by 2000 on top of its stored value rather than set outright.
			EncryptedPlayerPrefs.SetInt("VIPMember", EncryptedPlayerPrefs.GetInt("VIPMember") + 2000);

			//Gato nuevo
			if (EncryptedPlayerPrefs.GetInt("CatCharacter9") == 0)
			{
				// CatCollection counts owned cats, so it only grows when CatCharacter9 was still
				// 0; the flag is written after the check, so the check must come first.
				EncryptedPlayerPrefs.SetInt("CatCollection", EncryptedPlayerPrefs.GetInt("CatCollection") + 1);
			}
			EncryptedPlayerPrefs.SetInt("CatCharacter9", 1);

			//Contamos los equipos nuevos antes de desbloquearlos
			for (int slot = 1; slot < 4; slot++)
			{
				// Each of the three slots is checked for Rod6 and Line6 before the unconditional
				// writes below; doing the writes first would make every check see 1 and add
				// nothing. GearUnlock therefore grows by the number of those six keys that were
				// still 0, anywhere from 0 to 6.
				if (EncryptedPlayerPrefs.GetInt("Slot" + slot + "Rod6") == 0)
				{
					EncryptedPlayerPrefs.SetInt("GearUnlock", EncryptedPlayerPrefs.GetInt("GearUnlock") + 1);
				}
				if (EncryptedPlayerPrefs.GetInt("Slot" + slot + "Line6") == 0)
				{
					EncryptedPlayerPrefs.SetInt("GearUnlock", EncryptedPlayerPrefs.GetInt("GearUnlock") + 1);
				}
			}

			// After counting, all six gear keys are set to 1 whatever their earlier value.
			EncryptedPlayerPrefs.SetInt("Slot1Rod6", 1);
			EncryptedPlayerPrefs.SetInt("Slot2Rod6", 1);
			EncryptedPlayerPrefs.SetInt("Slot3Rod6", 1);
			EncryptedPlayerPrefs.SetInt("Slot1Line6", 1);
			EncryptedPlayerPrefs.SetInt("Slot2Line6", 1);
			EncryptedPlayerPrefs.SetInt("Slot3Line6", 1);

			//Progreso del logro de los gatos
			double progress = (double)EncryptedPlayerPrefs.GetInt("CatCollection") / (double)NPBinding.GameServices.GetNoOfStepsForCompletingAchievement("Now the whole gang is complete!") * 100d;
			// progress is a percentage: owned cats divided by the step count the game service
			// reports for this achievement, times 100; for example 6 cats with 10 steps gives 60.
			// The report is asynchronous and its callback only logs the outcome, so the coroutine
			// continues without waiting for it.
			NPBinding.GameServices.ReportProgressWithGlobalID("Now the whole gang is complete!", progress, (bool _success, string _error) =>
			{
				if (_success)
				{
					Debug.Log("Achievement finished successfully.");
				}
				else
				{
					Debug.Log("Fail to report progress");
				}
			});
		}
		//active (8)
		else if (choose == 8)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode8", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Codes 8 to 12 raise the level only when it is below a threshold, here 25: a stored
			// Level of 10 becomes 24, FishestoLevel is set to levelButton.quantities[24], and
			// CheckLevelUp is then called on the new values. A Level of 25 or more is left as is,
			// though the code is still marked used. quantities must have an entry at the index
			// written (24, 34, 44, 54 or 74).
			if (EncryptedPlayerPrefs.GetInt("Level") < 25)
			{
				EncryptedPlayerPrefs.SetInt("Level", 24);
				EncryptedPlayerPrefs.SetInt("FishestoLevel", levelButton.quantities[EncryptedPlayerPrefs.GetInt("Level")]);
				levelButton.CheckLevelUp();
			}
		}
		//active (9)
		else if (choose == 9)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode9", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Same pattern with threshold 35, writing Level 34 and reading quantities[34].
			if (EncryptedPlayerPrefs.GetInt("Level") < 35)
			{
				EncryptedPlayerPrefs.SetInt("Level", 34);
				EncryptedPlayerPrefs.SetInt("FishestoLevel", levelButton.quantities[EncryptedPlayerPrefs.GetInt("Level")]);
				levelButton.CheckLevelUp();
			}
		}
		//active (10)
		else if (choose == 10)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode10", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			if (EncryptedPlayerPrefs.GetInt("Level") < 45)
			{
				EncryptedPlayerPrefs.SetInt("Level", 44);
				EncryptedPlayerPrefs.SetInt("FishestoLevel", levelButton.quantities[EncryptedPlayerPrefs.GetInt("Level")]);
				levelButton.CheckLevelUp();
			}
		}
		//active (11)
		else if (choose == 11)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode11", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			if (EncryptedPlayerPrefs.GetInt("Level") < 55)
			{
				EncryptedPlayerPrefs.SetInt("Level", 54);
				EncryptedPlayerPrefs.SetInt("FishestoLevel", levelButton.quantities[EncryptedPlayerPrefs.GetInt("Level")]);
				levelButton.CheckLevelUp();
			}
		}
		//active (12)
		else if (choose == 12)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode12", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Here the threshold is 75, so Level becomes 74 and quantities[74] is read.
			if (EncryptedPlayerPrefs.GetInt("Level") < 75)
			{
				EncryptedPlayerPrefs.SetInt("Level", 74);
				EncryptedPlayerPrefs.SetInt("FishestoLevel", levelButton.quantities[EncryptedPlayerPrefs.GetInt("Level")]);
				levelButton.CheckLevelUp();
			}
		}
		//active (13)
		else if (choose == 13)
        {
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode13", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Three PowerUp1 charges are added and the button refreshed before the loop below
			// spends any, so CheckPowerUp sees the full +3.
			EncryptedPlayerPrefs.SetInt("PowerUp1", EncryptedPlayerPrefs.GetInt("PowerUp1") + 3);
			powerUp1.CheckPowerUp();

			int chosenFish;
			// FishNumbers holds one digit character per fish index, and a digit of 0 marks a fish
			// as not caught; an empty string gives no candidates and therefore no rerolls.
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			// The list is built anew on each redemption, so it holds each fish not caught yet
			// once, and nothing from an earlier redemption.
			noCaughtFishes = new List<int>();
			for (int fish = 0; fish < fishNumbers.Length; fish++)
			{
				// char.GetNumericValue returns -1 for a non-digit, so such characters never count
				// as uncaught.
				if ((int)char.GetNumericValue(fishNumbers[fish]) == 0)
				{
					noCaughtFishes.Add(fish);
				}
			}
			for (int slot = 1; slot < 4; slot++)
			{
				// Only slots that already have a PossibleCaptureFish key are rerolled, and only
				// while candidates remain; removing the chosen index keeps two slots from getting
				// the same fish. Each reroll spends one charge, so with three slots and at least
				// three candidates the net gain is 0, and with one slot it is 2.
				if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + slot) && noCaughtFishes.Count > 0)
				{
					// Random.Range with int arguments excludes the upper bound, so the drawn
					// position always lies inside the list.
					chosenFish = noCaughtFishes[Random.Range(0, noCaughtFishes.Count)];
					noCaughtFishes.Remove(chosenFish);
					EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + slot, chosenFish);
					EncryptedPlayerPrefs.SetInt("PowerUp1", EncryptedPlayerPrefs.GetInt("PowerUp1") - 1);
				}
			}
		}
		//active (14)
		else if (choose == 14)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode14", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Codes 13, 14 and 15 apply the same reroll reward.
			EncryptedPlayerPrefs.SetInt("PowerUp1", EncryptedPlayerPrefs.GetInt("PowerUp1") + 3);
			powerUp1.CheckPowerUp();

			int chosenFish;
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			noCaughtFishes = new List<int>();
			for (int fish = 0; fish < fishNumbers.Length; fish++)
			{
				if ((int)char.GetNumericValue(fishNumbers[fish]) == 0)
				{
					noCaughtFishes.Add(fish);
				}
			}
			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + slot) && noCaughtFishes.Count > 0)
				{
					chosenFish = noCaughtFishes[Random.Range(0, noCaughtFishes.Count)];
					noCaughtFishes.Remove(chosenFish);
					EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + slot, chosenFish);
					EncryptedPlayerPrefs.SetInt("PowerUp1", EncryptedPlayerPrefs.GetInt("PowerUp1") - 1);
				}
			}
		}
		//active (15)
		else if (choose == 15)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode15", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp1", EncryptedPlayerPrefs.GetInt("PowerUp1") + 3);
			powerUp1.CheckPowerUp();

			int chosenFish;
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			noCaughtFishes = new List<int>();
			for (int fish = 0; fish < fishNumbers.Length; fish++)
			{
				if ((int)char.GetNumericValue(fishNumbers[fish]) == 0)
				{
					noCaughtFishes.Add(fish);
				}
			}
			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + slot) && noCaughtFishes.Count > 0)
				{
					chosenFish = noCaughtFishes[Random.Range(0, noCaughtFishes.Count)];
					noCaughtFishes.Remove(chosenFish);
					EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + slot, chosenFish);
					EncryptedPlayerPrefs.SetInt("PowerUp1", EncryptedPlayerPrefs.GetInt("PowerUp1") - 1);
				}
			}
		}
		//active (16)
		else if (choose == 16)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode16", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp2", 1);
			powerUp2.CheckPowerUp();
		}
		//active (17)
		else if (choose == 17)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode17", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp3", 1);
			powerUp3.CheckPowerUp();
		}
		//active (18)
		else if (choose == 18)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode18", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp4", 1);
			powerUp4.CheckPowerUp();
		}
		//active (19)
		else if (choose == 19)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode19", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp5", 1);
			powerUp5.CheckPowerUp();
		}
		//active (20)
		else if (choose == 20)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode20", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp6", 1);
			powerUp6.CheckPowerUp();
		}
		//active (21)
		else if (choose == 21)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode21", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// PowerUp7 gets three charges, then each existing slot's fish is raised to level 3,
			// costing one charge per slot that changes; the button is refreshed before any charge
			// is spent.
			EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") + 3);
			powerUp7.CheckPowerUp();

			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + slot))
				{
					// The slot's stored fish index reads its digit from FishNumbers, so that index
					// must be below the string's length. A digit of '3' swaps the fish for a
					// random entry of iapManager.noBigFishes, removed from that list so later
					// slots draw another; digits '0' to '2' keep the fish and only set
					// PossibleLevelFish to 3. Any other character, or '3' while noBigFishes is
					// empty, leaves the slot untouched and costs nothing.
					char fishLevel = fishNumbers[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + slot)];
					if (fishLevel == '3' && iapManager.noBigFishes.Count > 0)
					{
						// iapManager.possibleFish holds the drawn index while it is removed and
						// stored, and keeps the last drawn value after the loop.
						iapManager.possibleFish = iapManager.noBigFishes[Random.Range(0, iapManager.noBigFishes.Count)];
						iapManager.noBigFishes.Remove(iapManager.possibleFish);
						EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + slot, iapManager.possibleFish);
						EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + slot, 3);
						EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
					}
					else if (fishLevel == '0' || fishLevel == '1' || fishLevel == '2')
					{
						// Example: a slot whose fish digit is '1' keeps its fish, its
						// PossibleLevelFish becomes 3, and PowerUp7 drops by one.
						EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + slot, 3);
						EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
					}
				}
			}
		}
		//active (22)
		else if (choose == 22)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode22", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Codes 21, 22 and 23 share this level-raising reward.
			EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") + 3);
			powerUp7.CheckPowerUp();

			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + slot))
				{
					char fishLevel = fishNumbers[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + slot)];
					if (fishLevel == '3' && iapManager.noBigFishes.Count > 0)
					{
						iapManager.possibleFish = iapManager.noBigFishes[Random.Range(0, iapManager.noBigFishes.Count)];
						iapManager.noBigFishes.Remove(iapManager.possibleFish);
						EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + slot, iapManager.possibleFish);
						EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + slot, 3);
						EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
					}
					else if (fishLevel == '0' || fishLevel == '1' || fishLevel == '2')
					{
						EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + slot, 3);
						EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
					}
				}
			}
		}//active (23)
		else if (choose == 23)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode23", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") + 3);
			powerUp7.CheckPowerUp();

			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleCaptureFish" + slot))
				{
					char fishLevel = fishNumbers[EncryptedPlayerPrefs.GetInt("PossibleCaptureFish" + slot)];
					if (fishLevel == '3' && iapManager.noBigFishes.Count > 0)
					{
						iapManager.possibleFish = iapManager.noBigFishes[Random.Range(0, iapManager.noBigFishes.Count)];
						iapManager.noBigFishes.Remove(iapManager.possibleFish);
						EncryptedPlayerPrefs.SetInt("PossibleCaptureFish" + slot, iapManager.possibleFish);
						EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + slot, 3);
						EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
					}
					else if (fishLevel == '0' || fishLevel == '1' || fishLevel == '2')
					{
						EncryptedPlayerPrefs.SetInt("PossibleLevelFish" + slot, 3);
						EncryptedPlayerPrefs.SetInt("PowerUp7", EncryptedPlayerPrefs.GetInt("PowerUp7") - 1);
					}
				}
			}
		}//active (24)
		else if (choose == 24)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode24", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// PowerUp8 gets three charges, then each slot with a PossibleTreasure key receives a
			// random entry from iapManager.noCaughtTreasures, spending one charge per slot filled;
			// with three slots and enough entries the net gain is 0.
			EncryptedPlayerPrefs.SetInt("PowerUp8", EncryptedPlayerPrefs.GetInt("PowerUp8") + 3);
			powerUp8.CheckPowerUp();

			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleTreasure" + slot) && iapManager.noCaughtTreasures.Count > 0)
				{
					// The drawn entry is removed from iapManager's own list, so the removal
					// persists after this coroutine ends and later slots cannot draw it again.
					iapManager.possibleFish = iapManager.noCaughtTreasures[Random.Range(0, iapManager.noCaughtTreasures.Count)];
					iapManager.noCaughtTreasures.Remove(iapManager.possibleFish);
					EncryptedPlayerPrefs.SetInt("PossibleTreasure" + slot, iapManager.possibleFish);
					EncryptedPlayerPrefs.SetInt("PowerUp8", EncryptedPlayerPrefs.GetInt("PowerUp8") - 1);
				}
			}
		}//active (25)
		else if (choose == 25)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode25", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp8", EncryptedPlayerPrefs.GetInt("PowerUp8") + 3);
			powerUp8.CheckPowerUp();

			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleTreasure" + slot) && iapManager.noCaughtTreasures.Count > 0)
				{
					iapManager.possibleFish = iapManager.noCaughtTreasures[Random.Range(0, iapManager.noCaughtTreasures.Count)];
					iapManager.noCaughtTreasures.Remove(iapManager.possibleFish);
					EncryptedPlayerPrefs.SetInt("PossibleTreasure" + slot, iapManager.possibleFish);
					EncryptedPlayerPrefs.SetInt("PowerUp8", EncryptedPlayerPrefs.GetInt("PowerUp8") - 1);
				}
			}
		}
		//active (26)
		else if (choose == 26)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode26", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			EncryptedPlayerPrefs.SetInt("PowerUp8", EncryptedPlayerPrefs.GetInt("PowerUp8") + 3);
			powerUp8.CheckPowerUp();

			for (int slot = 1; slot < 4; slot++)
			{
				if (EncryptedPlayerPrefs.HasKey("PossibleTreasure" + slot) && iapManager.noCaughtTreasures.Count > 0)
				{
					iapManager.possibleFish = iapManager.noCaughtTreasures[Random.Range(0, iapManager.noCaughtTreasures.Count)];
					iapManager.noCaughtTreasures.Remove(iapManager.possibleFish);
					EncryptedPlayerPrefs.SetInt("PossibleTreasure" + slot, iapManager.possibleFish);
					EncryptedPlayerPrefs.SetInt("PowerUp8", EncryptedPlayerPrefs.GetInt("PowerUp8") - 1);
				}
			}
		}

		//FISH INDIVIDUAL
		//active (27)
		else if (choose == 27)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode27", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			// Codes 27 to 37 each set one fixed character of FishNumbers to '3', at position
			// choose plus 168: code 27 writes index 195 and code 37 writes index 205. The string
			// must already hold at least 206 characters, otherwise the array index throws.
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[195] = '3';
			// ToCharArray returns a new array, so the change only persists once the rebuilt string
			// is stored back.
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (28)
		else if (choose == 28)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode28", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[196] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (29)
		else if (choose == 29)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode29", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[197] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (30)
		else if (choose == 30)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode30", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[198] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (31)
		else if (choose == 31)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode31", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[199] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (32)
		else if (choose == 32)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode32", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[200] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (33)
		else if (choose == 33)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode33", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[201] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (34)
		else if (choose == 34)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode34", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[202] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (35)
		else if (choose == 35)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode35", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[203] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (36)
		else if (choose == 36)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode36", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[204] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//active (37)
		else if (choose == 37)
		{
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCode37", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
			char[] fishNumbers = EncryptedPlayerPrefs.GetString("FishNumbers").ToCharArray();
			fishNumbers[205] = '3';
			EncryptedPlayerPrefs.SetString("FishNumbers", new string(fishNumbers));
		}
		//Todos los peces
		else if (choose == 38)
		{
			Debug.Log("ENTRA?");
			codeText.text = ":D";
			placeholder.text = ":D";
			EncryptedPlayerPrefs.SetInt("UsedCodeAll", actualNumberCode);
			GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

			// The loop produces a string of 206 '3' characters, the same length that codes 27 to
			// 37 index into.
			string allFishes = string.Empty;
			for (int fish = 0; fish < 206; fish++)
			{
				if (fish < 195)
				{
					allFishes += "3";
				}
				else
				{
					allFishes += "3";
				}
			}
			EncryptedPlayerPrefs.SetString("FishNumbers", allFishes);
			// Unlike the earlier currency rewards, these values are set outright and replace
			// whatever balance was stored.
			EncryptedPlayerPrefs.SetInt("coin_currency_ID", 200000);
			EncryptedPlayerPrefs.SetInt("jewel_currency_ID", 999);
			EncryptedPlayerPrefs.SetInt("Level", 99);
			EncryptedPlayerPrefs.SetInt("ExtraSlot", 2);
			EncryptedPlayerPrefs.SetInt("FirstLegendary", 1);
			EncryptedPlayerPrefs.SetInt("MagnetTutorial", 3);

			//Desbloqueamos el primer gato que falte
			for (int cat = 2; cat < 10; cat++)
			{
				// Cats 2 to 9 are checked in order, and the break means only the first one still
				// at 0 is unlocked and counted; if all are owned, nothing changes.
				if (EncryptedPlayerPrefs.GetInt("CatCharacter" + cat) == 0)
				{
					EncryptedPlayerPrefs.SetInt("CatCharacter" + cat, 1);
					EncryptedPlayerPrefs.SetInt("CatCollection", EncryptedPlayerPrefs.GetInt("CatCollection") + 1);
					break;
				}
			}

			// Scene 0 is reloaded in single mode, replacing the open scenes; the load does not
			// happen immediately, so the cleanup lines after the branches still run.
			SceneManager.LoadScene(0, LoadSceneMode.Single);
		}

		// Cleanup shared by every branch; for branches 0 to 6 it runs one second after the rewards
		// were written.
		placeholder.text = string.Empty;

		// Called after the rewards are stored, so the achievement check sees the updated values.
		AchievementVerifier.Instance.AchievementProgressLogic();
	}

	/// <summary>
	/// El codigo ya fue usado
	/// </summary>
	/// <returns></returns>
	IEnumerator AlreadyUsed()
	{
		// Both texts show ":(" and sound index 1 plays, where success uses index 0; each
		// assignment re-enters ValueChangeCheck without effect, since the text is not eight
		// characters long.
		codeText.text = ":(";
		placeholder.text = ":(";
        gameObject.GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1);

        // After half a second both texts are emptied, so a new code can be typed.
        yield return new WaitForSeconds(0.5f);

		codeText.text = string.Empty;
		placeholder.text = string.Empty;
	}

	/// <summary>
	/// Confirmar que el codigo que se pone, es la password
	/// </summary>
	public void ValueChangeCheck()
	{
		//Si ya llego a 8 chars
		if (codeText.text.Length == 8)
		{
			//Si existe care codigo
			for (int a = 0; a < codesWinner.Length; a++)
			{
				//Confirmamos que sea el que dimos
				if (codeText.text == codesWinner[a])
				{
					//Si no has usado dicho codigo
					if (EncryptedPlayerPrefs.GetInt("UsedCode" + a) <= actualNumberCode - 1)
					{
						// choose is stored before the coroutine starts because CorrectCode reads
						// it to pick the reward, and CorrectCode runs up to its first yield inside
						// StartCoroutine. Clearing codeText next re-enters ValueChangeCheck with
						// an empty text, which stops at the length test; CorrectCode then sets
						// ":D", so later entries in this loop no longer match.
						choose = a;

						//Logs
						Debug.Log("Codigo Correcto");

						//Reiniciamos el setText
						codeText.text = null;

						//Reproducimos la animacion de correcto
						StartCoroutine(CorrectCode());

					}
					//Ya usaste este Codigo
					else if(EncryptedPlayerPrefs.GetInt("UsedCode" + a) == actualNumberCode)
					{
						// A stored value of exactly actualNumberCode marks the code as used;
						// values of 6 or lower take the branch above, and values above 7 match
						// neither branch, so nothing happens. Because used codes hold the current
						// actualNumberCode, raising that field to 8 would let codes stored as 7 be
						// redeemed again.
						StartCoroutine(AlreadyUsed());

					}

				}

			}


		}



	}

}
