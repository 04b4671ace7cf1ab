/*
 * Steps through nine localized tips with two arrow buttons: leftRight false is the backward arrow
 * and true is the forward one. Both arrows move one shared counter. Each release bounces three
 * animators and rewrites the tip text and its "n/9" label.
 */
using UnityEngine;

public class ArrowsTips : MonoBehaviour {

	Vector3 originalSize;

	public bool leftRight;

	/// <summary>
	/// Static, so every ArrowsTips instance shares it; it stays between 1 and 9.
	/// </summary>
	static int tipsNumber;
	public Animator tipsBoing;
	public Animator descriptionBoing;
	public Animator countBoing;
	public EasyFontTextMesh tipsText;
	public EasyFontTextMesh actualTips;

	void OnEnable(){
		// Every arrow resets the counter to 1 when enabled, but only the backward arrow writes the
		// first tip and its size, so the text is set once.
		tipsNumber = 1;
		if (!leftRight) {
			tipsText.Text = LocalizationText.GetText ("Tip1");
			actualTips.Text = 1 + "/" + 9;
			if (PlayerPrefs.GetInt ("language") == 10) {
				tipsText.Size = 0.3f;
			} else {
				tipsText.Size = 0.38f;
			}

		}	
	}

	// Use this for initialization
	void Start () {		
		originalSize = transform.localScale;
	}	

	//In this script I just have to increase or decrease the localization key number and reload it
	void OnMouseDown(){
		transform.localScale *= 0.8f;
		GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1f);
	}

	void OnMouseUp(){
		transform.localScale = originalSize;
		tipsBoing.SetTrigger ("Boing");
		descriptionBoing.SetTrigger ("Boing");
		countBoing.SetTrigger ("Boing");
		if (!leftRight) {
			// Wraps at both ends: going back from 1 gives 0, which becomes 9, and going forward
			// from 9 gives 10, which becomes 1.
			tipsNumber--;
			if (tipsNumber == 0) {
				tipsNumber = 9;
			}

		} else {
			tipsNumber++;
			if (tipsNumber == 10) {
				tipsNumber = 1;
			}
		}                       
		tipsText.Text = LocalizationText.GetText ("Tip" + tipsNumber);
		actualTips.Text = tipsNumber + "/" + 9;			
	}
}
