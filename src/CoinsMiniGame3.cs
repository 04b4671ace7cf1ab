/*
 * A collectible coin: when the object named FishRunner touches it, it adds one coin to the stored
 * balance, plays the coin particle and sound, and deactivates its parent.
 */
using UnityEngine;

public class CoinsMiniGame3 : MonoBehaviour
{

    public Animator coinJewelCount;
    ParticleSystem.EmissionModule emi;

    void OnEnable()
    {
        GetComponent<CircleCollider2D>().enabled = true;
        emi = GetComponent<ParticleSystem>().emission;
    }

    void PlayEnable()
    {
    }

    void EmitParticle()
    {
        GetComponent<ParticleSystem>().Emit(1);
    }


    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name == "FishRunner")
        {
            CoinParticle.direct = true;
            CoinParticle.particlePosition = transform.position;
            coinJewelCount.SetBool("Enter", true);
            CoinParticle.CallNonStaticEmission(1, 1);
            EncryptedPlayerPrefs.SetInt("coin_currency_ID", EncryptedPlayerPrefs.GetInt("coin_currency_ID") + 1);
            GetComponent<AudioFromAnim>().PlayAudioSFX(0);
            // Deactivating the parent hides the coin and stops further triggers until it is
            // enabled again, when OnEnable turns its collider back on.
            transform.parent.gameObject.SetActive(false);
        }
    }
}
