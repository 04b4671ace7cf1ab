/*
 * Swims a fish back and forth across a tank and reacts to touches. While enabled, MoveFish runs
 * every 0.02 s: normally the fish heads for the tank edge it faces, flips there and bobs on a sine
 * wave around startHeight; after a touch near it, it darts away from the touch point, slows back
 * toward speed, bounces off the edges and resumes once it is back on its sine line. A touch on the
 * fish itself records its id, may decrement a stored step count, plays a bounce with bubbles, and
 * sometimes awards a jewel or coin. Start picks the tank's half-width from the device model and
 * camera aspect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishBehaviour : MonoBehaviour {

	public bool inTank;
	/// <summary>
	/// Set once the fish is inside the tank bounds; DeActivate waits on it.
	/// </summary>
	public bool inScreen;
	public int id;
	public float speed;
	public float startHeight;
	public Camera bgCamera;
	float fastSpeed;
	float initialYPos;
	float sizeTank;
	bool escape;
	/// <summary>
	/// Unit vector from the touch point to the fish; its x flips at the edges and its y decays each
	/// call.
	/// </summary>
	Vector3 escapeVector;
	Vector3 iPosition;
	ParticleSystem.EmissionModule emi;
	public Animator jewelCoinCount;
	float deaccelerationFactor = 0.9f;
	Coroutine bubbleParticlesOff;

	void OnEnable () {
		EasyTouch.On_TouchStart += On_TouchStart;
		InvokeRepeating ("MoveFish", 0f, 0.02f);
		// Animation speed scales with swim speed: speed 0.2 plays at normal rate, 0.4 twice as
		// fast.
		transform.GetChild (0).GetChild (0).GetComponent<Animator> ().speed = speed / 0.2f;
		// A random phase for the sine bob so fishes do not bob in step.
		initialYPos = Random.Range (1f, 50f);
		emi = GetComponent<ParticleSystem> ().emission;
	}

	void Start(){
		// sizeTank is the half-width the fish swims between; if no branch matches it stays 0.
		if ((SystemInfo.deviceModel.Contains ("iPhone") && !SystemInfo.deviceModel.Contains("iPhone10") && !SystemInfo.deviceModel.Contains("iPhone11")) || 
			((Camera.main.aspect <= 1.8f && Camera.main.aspect >= 1.7f) || (Camera.main.aspect >= 1.6f && Camera.main.aspect <= 1.61f))) { // 9:16
			sizeTank = 8.2f;
		} else if (Camera.main.aspect >= 1.62f && Camera.main.aspect <= 1.68f) {
			sizeTank = 8.82f;
		} else if (Camera.main.aspect >= 1.9f && Camera.main.aspect <= 2.04f) {
			sizeTank = 9.58f;
		} else if (Camera.main.aspect >= 2.05f && Camera.main.aspect <= 2.06f) {
			sizeTank = 8.8f;
		} else if (SystemInfo.deviceModel.Contains ("iPhone10") || SystemInfo.deviceModel.Contains ("iPhone11") || (Camera.main.aspect >= 2.16f && Camera.main.aspect <= 2.17)) {
			sizeTank = 9f;
		} else if (SystemInfo.deviceModel.Contains ("iPad") || (Camera.main.aspect >= 1.3f && Camera.main.aspect <= 1.4f)) {
			sizeTank = 7.72f;
		} else if ((Camera.main.aspect >= 1.4f && Camera.main.aspect <= 1.43f)) {
			sizeTank = 6.82f;
		} else if ((Camera.main.aspect >= 1.85f && Camera.main.aspect <= 1.86f)) {
			sizeTank = 8.7f;
		}
	}

	public static bool Approximately(float a, float b, float threshold){
		// Absolute difference against the threshold: Approximately (1.0f, 1.05f, 0.1f) is true.
		return ((a<b) ? (b-a) : (a-b)) <= threshold;
	}

	IEnumerator BubbleParticlesOff(){
		// On_TouchStart stops any earlier run before starting this one, so bubbles stop 0.5 s
		// after the latest touch.
		yield return new WaitForSeconds (0.5f);
		emi.rateOverTime = 0f;
	}

	IEnumerator DeActivate(){
		// Requiring inScreen keeps a fish that spawns off screen from being disabled before it has
		// appeared.
		yield return new WaitUntil (() => {
			return !transform.GetChild (0).GetChild(0).Find("Body").GetComponent<SpriteRenderer>().isVisible && inScreen == true;
		});
		gameObject.SetActive (false);
	}

	void MoveFish(){
		float inicialScale = transform.localScale.y;
		// Calls come every 0.02 s, or once a frame when a frame takes longer, so each call covers
		// the longer of the two and the speed holds at any frame rate.
		float step = (Time.deltaTime > 0.02f) ? Time.deltaTime : 0.02f;
		if (!escape) {
			Vector3 targetPos = new Vector3 ();
			// The target is the edge opposite the sign of x scale: with sizeTank 8.2 and scale x 1
			// the fish heads for -8.2; within 0.1 of it, the scale flips and it heads for 8.2.
			if (!Approximately (transform.localPosition.x, -sizeTank * Mathf.Sign (transform.localScale.x), 0.1f)) {
				targetPos = Vector3.MoveTowards (transform.localPosition, new Vector3 (-sizeTank * Mathf.Sign (transform.localScale.x), startHeight, 0), speed * step);
			} else {
				transform.localScale = new Vector3 (transform.localScale.x * -1, inicialScale, 1);
				targetPos = Vector3.MoveTowards (transform.localPosition, new Vector3 (-sizeTank * Mathf.Sign (transform.localScale.x), startHeight, 0), speed * step);
			}
			if (transform.localPosition.x > -sizeTank && transform.localPosition.x < sizeTank) {
				inScreen = true;
			}
			// The y from MoveTowards is replaced by the bob line, which swings 0.5 above and below
			// startHeight.
			targetPos.y = startHeight + Mathf.Sin (Time.time + initialYPos) / 2;
			transform.localPosition = targetPos;
		} else {
			Vector3 targetPos = new Vector3 ();
			// The target lies 1.8 units along escapeVector.x and escapeVector.y * 40 above the bob
			// line, reached at fastSpeed per step.
			targetPos = Vector3.MoveTowards (transform.localPosition, new Vector3 (transform.localPosition.x + (escapeVector.x * 1.8f), startHeight + Mathf.Sin (Time.time + initialYPos) / 2 + escapeVector.y * 40, 0), fastSpeed * step);
			// With fastSpeed 3 and step 0.02, t is 0.06, so fastSpeed moves 6% of the way toward
			// speed each call.
			fastSpeed = Mathf.Lerp (fastSpeed, speed, fastSpeed * step);
			transform.GetChild (0).GetChild (0).GetComponent<Animator> ().speed = fastSpeed / 0.2f;
			// At 0.9 per call, the upward push falls to about 35% after 10 calls.
			escapeVector.y = escapeVector.y * deaccelerationFactor;
			transform.localPosition = targetPos;
			// At either edge the fish is clamped, turned and its horizontal escape reversed, so it
			// bounces instead of leaving the tank.
			if (transform.localPosition.x >= sizeTank) {
				transform.localPosition = new Vector3 (sizeTank, transform.localPosition.y, 0);
				transform.localScale = new Vector3 (transform.localScale.x * -1, inicialScale, 1);
				escapeVector.x *= -1;
			} else if (transform.localPosition.x <= -sizeTank) {
				transform.localPosition = new Vector3 (-sizeTank, transform.localPosition.y, 0);
				transform.localScale = new Vector3 (transform.localScale.x * -1, inicialScale, 1);
				escapeVector.x *= -1;
			}
			// The escape ends once y is within 0.005 of the bob line, and the normal animation
			// speed returns.
			if (Approximately (transform.localPosition.y, startHeight + Mathf.Sin (Time.time + initialYPos) / 2, 0.005f)) {
				transform.GetChild (0).GetChild (0).GetComponent<Animator> ().speed = speed / 0.2f;
				escape = false;
			}
		}
	}

	void On_TouchStart(Gesture gesture){
		if (gesture.pickObject == gameObject) {
			if (EncryptedPlayerPrefs.GetInt ("ActualTask") == 1 || EncryptedPlayerPrefs.GetInt ("ActualTask") == 2) {
				// The step count is only lowered while task 1 or 2 is active, and never below 0.
				if (EncryptedPlayerPrefs.GetInt ("Steps") > 0) {
					EncryptedPlayerPrefs.SetInt ("Steps", EncryptedPlayerPrefs.GetInt ("Steps") - 1);
				}
			}
			AquariumGameLogic2.fishSelected = id;
			AquariumGameLogic3.fishSelected = id;
			GetComponent<AudioFromAnim> ().PlayAudioSFX (0, 0.3f);
			transform.GetChild (0).GetComponent<Animator> ().SetTrigger ("Boing");
			emi.rateOverTime = 10f;
			if (bubbleParticlesOff != null) {
				StopCoroutine (bubbleParticlesOff);
			}
			bubbleParticlesOff = StartCoroutine (BubbleParticlesOff ());
			// The int overload excludes 600: 0 gives a jewel (1 in 600), 1 to 119 give a coin (119
			// in 600), the rest give nothing.
			int randomNumber = Random.Range (0, 600);
			if (randomNumber == 0) {
				CoinParticle.particlePosition = transform.position;
				CoinParticle.direct = true;
				CoinParticle.CallNonStaticEmission (1, 0);
				GetComponent<AudioFromAnim> ().PlayAudioSFX (2, 1f);
				EncryptedPlayerPrefs.SetInt ("jewel_currency_ID", EncryptedPlayerPrefs.GetInt ("jewel_currency_ID") + 1);
				jewelCoinCount.SetBool ("Enter", true);
			} else if (randomNumber >= 1 && randomNumber < 120) {
				CoinParticle.particlePosition = transform.position;
				CoinParticle.direct = true;
				CoinParticle.CallNonStaticEmission (1, 1);
				GetComponent<AudioFromAnim> ().PlayAudioSFX (1, 1f);
				EncryptedPlayerPrefs.SetInt ("coin_currency_ID", EncryptedPlayerPrefs.GetInt ("coin_currency_ID") + 1);
				jewelCoinCount.SetBool ("Enter", true);
			}
		}
		// Runs for every touch, not only on this fish: a touch within 2 units of it, projected at
		// depth 10 through bgCamera, makes the fish flee while its collider is enabled.
		if (GetComponent<CircleCollider2D> ().enabled && Vector3.Distance (gesture.GetTouchToWordlPoint (10, false, bgCamera), transform.position) < 2f) {
			Vector3 bubble = gesture.GetTouchToWordlPoint (10, false, bgCamera);
			escape = true;
			escapeVector = Vector3.Normalize (transform.position - bubble);
			fastSpeed = 3f;
			transform.GetChild (0).GetChild (0).GetComponent<Animator> ().speed = fastSpeed / 0.2f;
			// Facing is set opposite the sign of escapeVector.x, matching MoveFish's rule that
			// positive x scale swims toward negative x.
			transform.localScale = new Vector3 (Mathf.Abs(transform.localScale.x) * -Mathf.Sign (escapeVector.x), transform.localScale.y, 1);
		}
	}

	void OnDisable () {
		// Unsubscribing here, with OnEnable subscribing again, keeps disabled fishes from
		// reacting; OnDestroy repeats it, and removing an absent handler from the event has no
		// effect.
		EasyTouch.On_TouchStart -= On_TouchStart;
		CancelInvoke ();
		StopAllCoroutines ();
	}

	void OnDestroy(){
		EasyTouch.On_TouchStart -= On_TouchStart;
		CancelInvoke ();
		StopAllCoroutines ();
	}
}
