/*
 * Shows one line type of one gear slot as a shop button, with five looks (locked, buyable, broken,
 * owned but not equipped, equipped) picked from saved progress in EncryptedPlayerPrefs. LineLogic
 * chooses the look on every enable. The chosen look method sets the four flags and restyles fixed
 * child indexes 0–7. OnMouseUp reads those flags: for locked, unbought or broken lines it starts
 * ActivateBanner to fill and open the shared description banner; for an owned, healthy line it
 * saves it as the slot's selection and restyles the sibling buttons. LineLogic must therefore have
 * run before a click is handled, or the flags are stale.
 */
using UnityEngine;
using System.Collections;

public class LineButton : MonoBehaviour {

	/// <summary>
	/// Unity Color takes 0–1 channels, so each value is written as a 0–255 byte divided by 255. The
	/// first three tint the button background in the buyable, owned and broken looks; the rest
	/// colour tags, pips and text outlines.
	/// </summary>
	Color purpleButtonColor = new Color (225f/255f, 216f/255f, 237f/255f, 255f/255f);
	Color blueButtonColor = new Color (203f/255f, 236f/255f, 229f/255f, 255f/255f);
	Color redButtonColor = new Color (237f/255f, 216f/255f, 223f/255f, 255f/255f);
	Color purpleTag = new Color (127f/255f, 99f/255f, 185f/255f, 255f/255f);
	Color redTag = new Color (202f/255f, 1f/255f, 105f/255f, 255f/255f);
	Color greenTag = new Color (113f/255f, 188f/255f, 95f/255f, 255f/255f);
	Color blueTag = new Color (1f/255f, 172f/255f, 200f/255f, 255f/255f);
	Color grayOutline = new Color (122f/255f, 122f/255f, 122f/255f, 255f/255f);
	Color blueOutLine = new Color (0, 169f/255f, 198f/255f, 255f/255f);

	/// <summary>
	/// Recorded in Start and restored on release, undoing the 0.8 shrink applied on press.
	/// </summary>
	Vector3 originalSize;
	/// <summary>
	/// lineType is 1-based (1–6) and indexes every per-line array as lineType-1. gearCat is
	/// embedded in save keys such as "Slot"+gearCat+"Line"+lineType. maxLifeLine is only handed to
	/// the repair buttons.
	/// </summary>
	public int gearCat, lineType, maxLifeLine;
	/// <summary>
	/// Each look method writes all four flags together, so they always describe exactly one look
	/// until the next restyle.
	/// </summary>
	public bool locked, bought, broken, selected;
	public GameObject baitButton, descriptionGearBanner, puppetParent, cancelDescription, confirmButton, otherButtons, equipComponents,
	catComponents, climateCircle, centralTag, blueBarSprite, baitsComponents;
	public ReadyButton readyButton;
	public SpriteRenderer readyMark;
	public Sprite coinImage;
	public EasyFontTextMesh titleText, nameItem, descriptionText;
	public Animator fadeOverGearEquipment;
	// Mats:
	public Material pixelPerfect, blackWhite;
	// Stats:
	public int[] unlockables, priceBuy, priceRepair;
	// Sprites:
	public Sprite[] fixedLine, brokenLine;
	/// <summary>
	/// Indexed by the saved SlotSelectedLine minus 1, not directly by lineType.
	/// </summary>
	public Gradient[] lineColors;
	public GearOption gearButton;
	public Sprite lineBuoy;
	
	// Use this for initialization
	void OnEnable () {
		// Running on every enable makes the button reflect purchases, repairs or level changes
		// made while it was hidden.
		LineLogic();	
		// Child 3 is the line's name text; its size depends on the saved language index, and index
		// 10 gets the smaller size.
		if(PlayerPrefs.GetInt("language") == 10){
			transform.GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.2f;
		}else{
			transform.GetChild(3).GetComponent<EasyFontTextMesh>().Size = 0.284f;
		}
	}
	
	void Start(){
		// Start runs after the first OnEnable, so the scale at that moment is the one restored on
		// every release.
		originalSize = transform.localScale;
	}
	
	/// <summary>
	/// Locked look: grayscale material on the background, tag, pips and picture, a "Locked" label
	/// and an unlock-level hint. Flags are all false.
	/// </summary>
	void LockedComponents(){
		locked = true;
		bought = false;
		broken = false;
		selected = false;
		// 0.
		GetComponent<SpriteRenderer>().material = blackWhite;
		GetComponent<SpriteRenderer>().sortingOrder = 14;
		// 1.
		transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
		transform.GetChild(1).GetComponent<SpriteRenderer>().sortingOrder = 16;
		// The tag label size is chosen per saved language index, with special sizes for 1 and 8.
		if(PlayerPrefs.GetInt("language") == 1){
			transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.23f;
		}else if(PlayerPrefs.GetInt("language") == 8){
			transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.18f;
		}else{
			transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
		}
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Locked");
		// 2.
		transform.GetChild(2).gameObject.SetActive(true);
		transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = grayOutline;
		// The "#" in the localized hint is replaced by the required level; with
		// unlockables[lineType-1] = 12 the "#" becomes "12".
		transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("UnlockAt2").Replace("#", ""+unlockables[lineType-1]);
		// 3.
		transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = grayOutline;
		// 4.
		transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
		transform.GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = 16;
		// 5.
		transform.GetChild(5).gameObject.SetActive(false);
		// The price tag (child 5) is hidden here but its text is still filled. "N0" groups
		// thousands with no decimals, so 1500 becomes "1,500" under an English culture.
		transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = ""+priceBuy[lineType-1].ToString("N0");
		// 6.
		transform.GetChild(6).GetComponent<SpriteRenderer>().material = blackWhite;
		transform.GetChild(6).GetComponent<SpriteRenderer>().sortingOrder = 15;
		transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedLine[lineType-1];
		// 7.
		for(int i = 0; i < transform.GetChild(4).childCount; i++){
			transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = blueTag;
			transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().material = blackWhite;
			transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = 16;
		}
	}
	
	/// <summary>
	/// Buyable look: the level is reached but the line is not owned. It uses purple colours, a
	/// "Buy" label and a visible price tag, while the line picture stays grayscale.
	/// </summary>
	void UnlockComponents(){
		locked = false;
		bought = false;
		broken = false;
		selected = false;
		// 0.
		GetComponent<SpriteRenderer>().material = pixelPerfect;
		GetComponent<SpriteRenderer>().color = purpleButtonColor;
		// 1.
		transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild(1).GetComponent<SpriteRenderer>().color = purpleTag;
		transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Buy");
		// 2.
		transform.GetChild(2).gameObject.SetActive(false);
		// 3.
		transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = purpleTag;
		// 4.
		transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(4).GetComponent<SpriteRenderer>().color = purpleTag;
		// 5.
		transform.GetChild(5).gameObject.SetActive(true);
		transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = ""+priceBuy[lineType-1].ToString("N0");
		// 6.
		transform.GetChild(6).GetComponent<SpriteRenderer>().material = blackWhite;
		transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedLine[lineType-1];
		// 7.
		for(int i = 0; i < transform.GetChild(4).childCount; i++){
			transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = purpleTag;
			transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().material = pixelPerfect;
		}
	}
	
	/// <summary>
	/// Broken look: owned (bought true) but saved life is at or below zero. It uses red colours, a
	/// "Repair" label, a "Broken" caption and the brokenLine sprite, and every pip is grayscale.
	/// </summary>
	void BrokenComponents(){
		locked = false;
		bought = true;
		broken = true;
		selected = false;
		// 0.
		GetComponent<SpriteRenderer>().material = pixelPerfect;
		GetComponent<SpriteRenderer>().color = redButtonColor;
		// 1.
		transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild(1).GetComponent<SpriteRenderer>().color = redTag;
		transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Repair");
		// 2.
		transform.GetChild(2).gameObject.SetActive(true);
		transform.GetChild(2).GetComponent<EasyFontTextMesh>().OutlineColor = redTag;
		transform.GetChild(2).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Broken");
		// 3.
		transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = redTag;
		// 4.
		transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(4).GetComponent<SpriteRenderer>().color = redTag;
		// 5.
		transform.GetChild(5).gameObject.SetActive(false);
		transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = ""+priceBuy[lineType-1].ToString("N0");
		// 6.
		transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = brokenLine[lineType-1];
		// 7.
		for(int i = 0; i < transform.GetChild(4).childCount; i++){
			transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = blueTag;
			transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().material = blackWhite;
		}
	}
	
	/// <summary>
	/// Owned-but-not-equipped look: blue colours and an "Equip" label; pips show the remaining
	/// life.
	/// </summary>
	void NoSelectedComponents(){
		locked = false;
		bought = true;
		broken = false;
		selected = false;
		// 0.
		GetComponent<SpriteRenderer>().material = pixelPerfect;
		GetComponent<SpriteRenderer>().color = blueButtonColor;
		// 1.
		transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		transform.GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
		transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
		// Language indexes 5 and 8 get a smaller "Equip" label; OnMouseUp repeats this rule when
		// it demotes a sibling.
		if(PlayerPrefs.GetInt("language") == 5 || PlayerPrefs.GetInt("language") == 8){
			transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.22f;
		}else{
			transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
		}
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");
		// 2.
		transform.GetChild(2).gameObject.SetActive(false);
		// 3.
		transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = blueOutLine;
		// 4.
		transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(4).GetComponent<SpriteRenderer>().color = blueTag;
		// 5.
		transform.GetChild(5).gameObject.SetActive(false);
		transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = ""+priceBuy[lineType-1].ToString("N0");
		// 6.
		transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedLine[lineType-1];
		// 7.
		for(int i = 0; i < transform.GetChild(4).childCount; i++){
			// Pip i is lit when i <= life-1, i.e. i < life. With life 3 and 5 pips, pips 0–2 are
			// full colour and 3–4 grayscale; with life of 0 or less none are lit.
			if(i <= EncryptedPlayerPrefs.GetInt("Slot"+gearCat+"LineLife"+lineType)-1){
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = blueTag;
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().material = pixelPerfect;
			}else{
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = blueTag;
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().material = blackWhite;
			}
		}
	}
	
	/// <summary>
	/// Equipped look: like the not-equipped look, plus the check mark (child 0), a green "Ready"
	/// tag, and the line pushed onto the character preview under puppetParent.
	/// </summary>
	void SelectedComponents(){
		locked = false;
		bought = true;
		broken = false;
		selected = true;
		// 0.
		GetComponent<SpriteRenderer>().material = pixelPerfect;
		GetComponent<SpriteRenderer>().color = blueButtonColor;
		// 1.
		transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		transform.GetChild(1).GetComponent<SpriteRenderer>().color = greenTag;
		transform.GetChild(1).GetComponent<SpriteRenderer>().sharedMaterial = pixelPerfect;
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
		transform.GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ready");
		// 2.
		transform.GetChild(2).gameObject.SetActive(false);
		// 3.
		transform.GetChild(3).GetComponent<EasyFontTextMesh>().OutlineColor = blueOutLine;
		// 4.
		transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(4).GetComponent<SpriteRenderer>().color = blueTag;
		// 5.
		transform.GetChild(5).gameObject.SetActive(false);
		transform.GetChild(5).GetChild(1).GetComponent<EasyFontTextMesh>().Text = ""+priceBuy[lineType-1].ToString("N0");
		// 6.
		transform.GetChild(6).GetComponent<SpriteRenderer>().material = pixelPerfect;
		transform.GetChild(6).GetComponent<SpriteRenderer>().sprite = fixedLine[lineType-1];
		// 7.
		for(int i = 0; i < transform.GetChild(4).childCount; i++){
			// Same pip rule as the not-equipped look: lit while the index is below the saved life.
			if(i <= EncryptedPlayerPrefs.GetInt("Slot"+gearCat+"LineLife"+lineType)-1){
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = blueTag;
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().material = pixelPerfect;
			}else{
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().color = blueTag;
				transform.GetChild(4).GetChild(i).GetComponent<SpriteRenderer>().material = blackWhite;
			}
		}
		
		// The preview's line object is shown only when a rod is saved for this slot (nonzero). Its
		// bait sprite is shown only when the saved bait is not -1.
		if(EncryptedPlayerPrefs.GetInt("SlotSelectedRod"+gearCat) != 0){
			puppetParent.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
			if(EncryptedPlayerPrefs.GetInt("SelectedBait"+gearCat) != -1){
				puppetParent.transform.GetChild(0).GetChild(0).GetChild(9).GetChild(3).GetComponent<SpriteRenderer>().enabled = true;
			}
		}
		puppetParent.transform.GetChild(0).GetChild(0).GetChild(9).GetChild(5).GetComponent<SpriteRenderer>().sprite = lineBuoy;
		// Reached from LineLogic only when SlotSelectedLine equals lineType, and from OnMouseUp
		// only after it is saved, so this index equals lineType-1; a saved value of 0 would give
		// index -1.
		puppetParent.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1).GetComponent<LineRenderer>().colorGradient = lineColors[EncryptedPlayerPrefs.GetInt("SlotSelectedLine"+gearCat)-1];
		// Asks the ready button to re-check gear, turns off the gear button's "Toing" animator
		// bool, resets its sprite, and shows the ready mark.
		readyButton.CheckGear();
		gearButton.GetComponent<Animator>().SetBool("Toing", false);
		gearButton.GetComponent<SpriteRenderer>().sprite = gearButton.normal;
		readyMark.enabled = true;
	}
	
	/// <summary>
	/// Picks the look by precedence: a level below the unlock level gives Locked; a line not owned
	/// (Slot…Line is 0) gives Buyable; life at or below 0 gives Broken; matching the saved
	/// selection gives Equipped; otherwise Not Equipped. The loop acts only on the pass where i
	/// equals lineType (1–5) or on the i = 6 pass for lineType 6. Any other lineType leaves the
	/// button untouched.
	/// </summary>
	public void LineLogic(){
		for(int i = 1; i < 7; i++){
			if(i < 6){
				if(lineType == i){
					if(EncryptedPlayerPrefs.GetInt("Level") < unlockables[i-1]){
						LockedComponents();
					}else if(EncryptedPlayerPrefs.GetInt("Slot"+gearCat+"Line"+lineType) == 0){
						UnlockComponents();
					}else{
						if(EncryptedPlayerPrefs.GetInt("Slot"+gearCat+"LineLife"+lineType) <= 0){
							BrokenComponents();
						}else{
							if(EncryptedPlayerPrefs.GetInt("SlotSelectedLine"+gearCat) == lineType){
								SelectedComponents();
							}else{
								NoSelectedComponents();
							}
						}
					}
				}
			}else if(lineType == 6){// VIP LINE
				// A saved VIPMember value of at least 2000 skips the level and ownership checks,
				// so the VIP line goes straight to the Broken, Equipped or Not Equipped looks.
				// Below it, the VIP line follows the same chain as the others, using
				// unlockables[5].
				if(EncryptedPlayerPrefs.GetInt("VIPMember") >= 2000){
					if(EncryptedPlayerPrefs.GetInt("Slot"+gearCat+"LineLife"+lineType) <= 0){
						BrokenComponents();
					}else{
						if(EncryptedPlayerPrefs.GetInt("SlotSelectedLine"+gearCat) == lineType){
							SelectedComponents();
						}else{
							NoSelectedComponents();
						}
					}
				}else if(EncryptedPlayerPrefs.GetInt("Level") < unlockables[i-1]){
					LockedComponents();
				}else if(EncryptedPlayerPrefs.GetInt("Slot"+gearCat+"Line"+lineType) == 0){
					UnlockComponents();
				}else{
					if(EncryptedPlayerPrefs.GetInt("Slot"+gearCat+"LineLife"+lineType) <= 0){
						BrokenComponents();
					}else{
						if(EncryptedPlayerPrefs.GetInt("SlotSelectedLine"+gearCat) == lineType){
							SelectedComponents();
						}else{
							NoSelectedComponents();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Coroutine that fills and opens the shared description banner. It disables every 2D collider
	/// under the grandparent first, so no other button reacts while the banner grows, then waits
	/// 0.3 s before re-enabling only tutorial-specific colliders.
	/// </summary>
	IEnumerator ActivateBanner(){
		cancelDescription.GetComponent<CancelDescription>().linesBool = true;
		foreach(Collider2D collider in transform.parent.parent.GetComponentsInChildren<Collider2D>()){
			collider.enabled = false;
		}
		// The branch order matches OnMouseUp, which starts this coroutine only for locked,
		// unbought or broken lines; an owned, healthy line leaves the banner contents as they
		// were.
		if(locked){
			confirmButton.gameObject.SetActive(true);
			confirmButton.GetComponent<ConfirmButton>().locked = true;
			otherButtons.gameObject.SetActive(false);
			if(PlayerPrefs.GetInt("language") == 6){
				confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.5f;
			}else{
				confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.63f;
			}
			confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Ok");
			titleText.Text = LocalizationText.GetText("ItsLocked");
			titleText.Size = 0.96f;
			equipComponents.gameObject.SetActive(true);
			equipComponents.transform.parent.transform.localPosition = new Vector3(0, 0.592f, 0);
			equipComponents.transform.GetChild(0).localScale = Vector3.one;
			equipComponents.transform.GetChild(0).localPosition = new Vector3(0.15f, 0.06f, 0);
			equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = blackWhite;
			equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = fixedLine[lineType-1];
			equipComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = blackWhite;
			equipComponents.transform.GetChild(2).gameObject.SetActive(false);
			equipComponents.transform.GetChild(3).gameObject.SetActive(false);
			catComponents.gameObject.SetActive(false);
			climateCircle.gameObject.SetActive(false);
			
			centralTag.transform.gameObject.SetActive(true);
			// In the locked banner the coin and price are hidden but still filled, and the text at
			// child 2 is shown instead, sized per language index.
			centralTag.transform.GetChild(0).gameObject.SetActive(false);
			centralTag.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = coinImage;
			centralTag.transform.GetChild(1).gameObject.SetActive(false);
			centralTag.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = ""+priceBuy[lineType-1].ToString("N0");
			centralTag.transform.GetChild(2).gameObject.SetActive(true);
			if(PlayerPrefs.GetInt("language") == 1){
				centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.35f;
			}else if(PlayerPrefs.GetInt("language") == 8){
				centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.3f;
			}else{
				centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.41f;
			}
			centralTag.transform.GetChild(3).GetComponent<SpriteRenderer>().material = blackWhite;
			centralTag.transform.GetChild(4).GetComponent<SpriteRenderer>().material = blackWhite;
			centralTag.transform.GetChild(5).GetComponent<SpriteRenderer>().material = blackWhite;
			baitsComponents.gameObject.SetActive(false);
			nameItem.transform.localPosition = new Vector3(0.02f, -2.203f, 0);
			// The banner name is copied from this button's own name text (child 3), so the banner
			// shows whatever that text currently displays.
			nameItem.Text = transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text;
			descriptionText.transform.localPosition = new Vector3(0.02f, -2.953f, 0);
			// Built by concatenation: the localized "ReachLevel" text, the unlock level, then the
			// localized "ToUnlock" text, with no added spacing.
			descriptionText.Text = LocalizationText.GetText("ReachLevel")+unlockables[lineType-1]+LocalizationText.GetText("ToUnlock");
			blueBarSprite.transform.localPosition = new Vector3(0, -2.175f, 0);
		}else if(bought == false){
			confirmButton.gameObject.SetActive(true);
			// ConfirmButton receives everything for the purchase: the buy flag, price, buyType 3,
			// slot and line number. What it does with them happens in ConfirmButton.
			confirmButton.GetComponent<ConfirmButton>().buy = true;
			confirmButton.GetComponent<ConfirmButton>().priceCost = priceBuy[lineType-1];
			confirmButton.GetComponent<ConfirmButton>().buyType = 3;
			confirmButton.GetComponent<ConfirmButton>().gearcat = gearCat;
			confirmButton.GetComponent<ConfirmButton>().buyNumber = lineType;
			otherButtons.gameObject.SetActive(false);
			if(PlayerPrefs.GetInt("language") == 1 || PlayerPrefs.GetInt("language") == 7){
				confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.5f;
			}else{
				confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.63f;
			}
			if(PlayerPrefs.GetInt("language") == 6){
				titleText.Size = 0.82f;
			}else if(PlayerPrefs.GetInt("language") == 10){
				titleText.Size = 0.76f;
			}else{
				titleText.Size = 0.96f;
			}
			confirmButton.transform.GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Buy");
			titleText.Text = LocalizationText.GetText("BuythisItem");
			equipComponents.gameObject.SetActive(true);
			equipComponents.transform.parent.transform.localPosition = new Vector3(0, 0.592f, 0);
			equipComponents.transform.GetChild(0).localScale = Vector3.one;
			equipComponents.transform.GetChild(0).localPosition = new Vector3(0.15f, 0.06f, 0);
			equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;
			equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = fixedLine[lineType-1];
			equipComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
			equipComponents.transform.GetChild(2).gameObject.SetActive(false);
			equipComponents.transform.GetChild(3).gameObject.SetActive(false);
			catComponents.gameObject.SetActive(false);
			climateCircle.gameObject.SetActive(false);
			
			centralTag.transform.gameObject.SetActive(true);
			centralTag.transform.GetChild(0).gameObject.SetActive(true);
			centralTag.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = coinImage;
			centralTag.transform.GetChild(1).gameObject.SetActive(true);
			centralTag.transform.GetChild(1).GetComponent<EasyFontTextMesh>().Text = ""+priceBuy[lineType-1].ToString("N0");
			centralTag.transform.GetChild(2).gameObject.SetActive(false);
			centralTag.transform.GetChild(2).GetComponent<EasyFontTextMesh>().Size = 0.41f;
			centralTag.transform.GetChild(3).GetComponent<SpriteRenderer>().material = pixelPerfect;
			centralTag.transform.GetChild(4).GetComponent<SpriteRenderer>().material = pixelPerfect;
			centralTag.transform.GetChild(5).GetComponent<SpriteRenderer>().material = pixelPerfect;
			baitsComponents.gameObject.SetActive(false);
			nameItem.transform.localPosition = new Vector3(0.02f, -2.203f, 0);
			nameItem.Text = transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text;
			descriptionText.transform.localPosition = new Vector3(0.02f, -2.953f, 0);
			// The description key is built from the line type; lineType 4 reads
			// "LineDescription4".
			descriptionText.Text = LocalizationText.GetText("LineDescription"+lineType);
			blueBarSprite.transform.localPosition = new Vector3(0, -2.175f, 0);
		}else if(broken){
			confirmButton.gameObject.SetActive(false);
			otherButtons.gameObject.SetActive(true);
			titleText.Text = LocalizationText.GetText("ItsBroken");
			titleText.Size = 0.96f;
			equipComponents.gameObject.SetActive(true);
			equipComponents.transform.parent.transform.localPosition = new Vector3(0, 0.592f, 0);
			equipComponents.transform.GetChild(0).localScale = Vector3.one;
			equipComponents.transform.GetChild(0).localPosition = new Vector3(0.15f, 0.06f, 0);
			equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().material = pixelPerfect;
			equipComponents.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = brokenLine[lineType-1];
			equipComponents.transform.GetChild(1).GetComponent<SpriteRenderer>().material = pixelPerfect;
			equipComponents.transform.GetChild(2).gameObject.SetActive(false);
			equipComponents.transform.GetChild(3).gameObject.SetActive(false);
			catComponents.gameObject.SetActive(false);
			climateCircle.gameObject.SetActive(false);
			centralTag.gameObject.SetActive(false);
			// Tutorial stage 2 centres the repair button, shows its child 2 and hides the second
			// button. Stage 9 moves the repair button left and shows the second button. Any other
			// stage keeps the last layout.
			if(EncryptedPlayerPrefs.GetInt("Tutorial") == 2){
				otherButtons.transform.GetChild(0).localPosition = Vector3.zero;
				otherButtons.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
				otherButtons.transform.GetChild(1).gameObject.SetActive(false);
			}else if(EncryptedPlayerPrefs.GetInt("Tutorial") == 9){
				otherButtons.transform.GetChild(0).localPosition = new Vector3(-1.746f, 0, 0);
				otherButtons.transform.GetChild(1).gameObject.SetActive(true);
			}
			// Both option buttons get the same slot, line and max life, and repairBuy set to
			// false. Only the first gets the repair price, and its label shows the plain number
			// without "N0" grouping.
			otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().repairBuy = false;
			otherButtons.transform.GetChild(1).GetComponent<BaitsRepairAd>().repairBuy = false;
			otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().priceCost = priceRepair[lineType-1];
			otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().gearcat = gearCat;
			otherButtons.transform.GetChild(1).GetComponent<BaitsRepairAd>().gearcat = gearCat;
			otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().buyNumber = lineType;
			otherButtons.transform.GetChild(1).GetComponent<BaitsRepairAd>().buyNumber = lineType;
			otherButtons.transform.GetChild(0).GetComponent<BaitsRepairAd>().maxLineLife = maxLifeLine;
			otherButtons.transform.GetChild(1).GetComponent<BaitsRepairAd>().maxLineLife = maxLifeLine;
			otherButtons.transform.GetChild(0).GetChild(0).GetComponent<EasyFontTextMesh>().Text = ""+priceRepair[lineType-1];
			baitsComponents.gameObject.SetActive(false);
			nameItem.transform.localPosition = new Vector3(0.02f, -2.02f, 0);
			nameItem.Text = transform.GetChild(3).GetComponent<EasyFontTextMesh>().Text;
			descriptionText.Text = LocalizationText.GetText("BrokenDescription");
			descriptionText.transform.localPosition = new Vector3(0.02f, -2.772f, 0);
			blueBarSprite.transform.localPosition = new Vector3(0, -2, 0);
		}
		// Sound 0 opens the banner; the "Grow" and "Fade" animator bools then run the banner and
		// backdrop animations.
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
		descriptionGearBanner.SetActive(true);
		descriptionGearBanner.GetComponent<Animator>().SetBool("Grow", true);
		fadeOverGearEquipment.SetBool("Fade", true);
		
		// After 0.3 s, stage 2 re-enables only the repair button's collider. Stage 9 also
		// re-enables the confirm button, the second option and the cancel circle. Other stages
		// re-enable none of them here.
		yield return new WaitForSeconds(0.3f);
		if(EncryptedPlayerPrefs.GetInt("Tutorial") == 2){
			otherButtons.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
		}else if(EncryptedPlayerPrefs.GetInt("Tutorial") == 9){
			confirmButton.GetComponent<BoxCollider2D>().enabled = true;
			otherButtons.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
			otherButtons.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;
			cancelDescription.GetComponent<CircleCollider2D>().enabled = true;
		}
	}

	/// <summary>
	/// The animator is disabled first so it cannot overwrite the press scale; a scale of (1,1,1)
	/// becomes (0.8,0.8,0.8).
	/// </summary>
	void OnMouseDown(){
		GetComponent<Animator>().enabled = false;
		transform.localScale *= 0.8f;
	}
	
	void OnMouseUp(){
		// The scale is restored to the value from Start before the animator resumes.
		transform.localScale = originalSize;
		GetComponent<Animator>().enabled = true;
		if(locked){
			StartCoroutine(ActivateBanner());
		}else if(bought == false){
			StartCoroutine(ActivateBanner());
		}else if(broken){
			StartCoroutine(ActivateBanner());
			// For line type 1, child 7 is hidden when the broken banner opens; the tutorial step
			// below hides the same child.
			if(lineType == 1){
				transform.GetChild(7).gameObject.SetActive(false);
			}
		}else{
			// Only a change of selection does anything. Tapping the already-equipped line plays no
			// sound and saves nothing.
			if(EncryptedPlayerPrefs.GetInt("SlotSelectedLine"+gearCat) != lineType){
				GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1);
				// The save happens before the restyle, so SelectedComponents reads the new
				// SlotSelectedLine when choosing the line gradient.
				EncryptedPlayerPrefs.SetInt("SlotSelectedLine"+gearCat, lineType);
				// Scans the first six siblings, which must each carry a LineButton. The previously
				// equipped one is demoted by hand: its flag, check mark, tag colour and label
				// change, while its pips and materials stay as they were.
				for(int i = 0; i < 6; i++){
					if(transform.parent.GetChild(i).GetComponent<LineButton>().selected){
						transform.parent.GetChild(i).GetComponent<LineButton>().selected = false;
						transform.parent.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
						transform.parent.GetChild(i).GetChild(1).GetComponent<SpriteRenderer>().color = blueTag;
						if(PlayerPrefs.GetInt("language") == 5 || PlayerPrefs.GetInt("language") == 8){
							transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.22f;
						}else{
							transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Size = 0.25f;
						}
						transform.parent.GetChild(i).GetChild(1).GetChild(0).GetComponent<EasyFontTextMesh>().Text = LocalizationText.GetText("Equip");
						// Keeps the preview's line object visible while a rod is saved for this
						// slot.
						if(EncryptedPlayerPrefs.GetInt("SlotSelectedRod"+gearCat) != 0){
							puppetParent.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(true);
						}
					}
				}
				SelectedComponents();
				// Tutorial stage 3 advances to 4 here. This button's collider is turned off, its
				// child 7 hidden, and the bait button's collider and first two children enabled,
				// which moves the tutorial on to the bait button.
				if(EncryptedPlayerPrefs.GetInt("Tutorial") == 3){
					EncryptedPlayerPrefs.SetInt("Tutorial", 4);
					GetComponent<BoxCollider2D>().enabled = false;
					transform.GetChild(7).gameObject.SetActive(false);
					baitButton.GetComponent<BoxCollider2D>().enabled = true;
					baitButton.transform.GetChild(0).gameObject.SetActive(true);
					baitButton.transform.GetChild(1).gameObject.SetActive(true);
				}
			}
		}
	}
	
}
