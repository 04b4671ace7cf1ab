using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A legendary fish that floats and bubbles when touched, with a small chance of paying out
/// currency.
/// </summary>
public class LegendaryBehaviour : MonoBehaviour {
    void OnEnable() {
        EasyTouch.On_TouchStart += On_TouchStart;

        // The position pool is static and shared by all main-tank legendaries. An empty pool is
        // refilled, and each one takes a position out until it is disabled, so no two overlap.
        // More than 7 fish would empty the pool.
        if (randomPositions.Count == 0 && !extraTanks) {
            randomPositions = new List<Vector3> {new Vector3 (4.6f, -41.361f, 0.0f), new Vector3 (6.85f, -44.721f, 0.0f),
                new Vector3 (-3.41f, -41.41312f, 0.0f), new Vector3 (2.55f, -44.391f, 0.0f), new Vector3 (-6.8f, -43.351f, 0.0f),
                new Vector3 (0.77f, -41.291f, 0.0f), new Vector3 (-1.74f, -44.221f, 0.0f)};
        }

        emi = GetComponent<ParticleSystem>().emission;

        if (!extraTanks) {
            int posIndex = Random.Range(0, randomPositions.Count);
            transform.localPosition = randomPositions[posIndex];

            randomPositions.RemoveAt(posIndex);
        }

        if (!extraTanks) {
            // Fish on the left (x < 0) are mirrored so they face inward.
            transform.localScale = new Vector3(Mathf.Sign(transform.localPosition.x), 1, 1);
        }

        startYPosition = transform.localPosition.y;
        randomStart = Random.Range(0f, 50f);

        // The parent's parent at sibling index 5 never bobs.
        if (transform.parent.parent.GetSiblingIndex() != 5)
            InvokeRepeating("MoveFish", 0.0f, 0.02f);

    }

    void MoveFish () {
        Vector3 tempPos = transform.localPosition;
        // Bob of ±0.5 units around the start height. The random phase desynchronises the fish.
        tempPos.y = startYPosition + (Mathf.Sin(Time.time + randomStart) / 2);
        transform.localPosition = tempPos;
    }

    IEnumerator BubbleParticlesOff() {
        yield return new WaitForSeconds(0.5f);

        emi.rateOverTime = 0.0f;
    }

    void On_TouchStart(Gesture gesture) {
        if (gesture.pickObject == this.gameObject) {
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 0.3f);

            transform.GetComponent<Animator>().SetTrigger("Touched");

            emi.rateOverTime = 10.0f;

            // The running timer is stopped, so bubbles last 0.5 s after the latest touch.
            if (bubbleParticlesOff != null) {
                StopCoroutine(bubbleParticlesOff);
            }
            bubbleParticlesOff = StartCoroutine(BubbleParticlesOff());

            // 1 in 600 gives a jewel, and 8 in 600 give a coin.
            int rand = Random.Range(0, 600);

            CoinParticle.direct = true;

            if (rand == 0) {
                CoinParticle.particlePosition = transform.position;
                CoinParticle.CallNonStaticEmission(1, 0);

                GetComponent<AudioFromAnim>().PlayAudioSFX(2, 1);

                EncryptedPlayerPrefs.SetInt("jewel_currency_ID", EncryptedPlayerPrefs.GetInt("jewel_currency_ID") + 1);
                jewelCoinCount.SetBool("Enter", true);
            } else if (rand >= 1 && rand < 9) {
                CoinParticle.particlePosition = transform.position;
                CoinParticle.CallNonStaticEmission(1, 1);

                GetComponent<AudioFromAnim>().PlayAudioSFX(1, 1);

                EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 1);
                jewelCoinCount.SetBool("Enter", true);
            }
        }
    }

    private void OnDisable() {
        EasyTouch.On_TouchStart -= On_TouchStart;

        // The fish gives its position back to the pool, so a fish enabled later cannot take a
        // place another one still holds.
        if (!extraTanks)
            randomPositions.Add(new Vector3(transform.localPosition.x, startYPosition, 0.0f));
    }

    void OnDestroy () {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    private ParticleSystem.EmissionModule emi;

    Coroutine bubbleParticlesOff;

    public Animator jewelCoinCount;

    float startYPosition;

    float randomStart;

    public bool extraTanks;

    static List<Vector3> randomPositions = new List<Vector3>();
}
