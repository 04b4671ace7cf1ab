/*
 * A medal pickup. When FishRunner touches it, its collider switches off so it triggers once. On
 * levels 1, 3 and 5 the saved Medals value is raised to 1, 2 or 3, and the parent is deactivated
 * once the sound, the leave animation and the particles have finished.
 */
using System.Collections;
using UnityEngine;

public class MedalsRunner : MonoBehaviour
{

    IEnumerator takeMedal;

    private Transform fishRunner;
    private int speed = 7;

    void OnEnable()
    {
        // Pickup disables the collider, so this re-arms a medal that is enabled again.
        GetComponent<BoxCollider2D>().enabled = true;
    }

    void PlayEnable()
    {
    }

    void EmitParticle()
    {
        GetComponent<ParticleSystem>().Emit(1);
    }

    IEnumerator TakeMedal()
    {
        // Only raises the saved value and never lowers it. For example, level 3 with Medals 1
        // stores 2, while Medals 3 stays unchanged; other levels change nothing.
        if (MountainMoveRunner.level == 1 && EncryptedPlayerPrefs.GetInt("Medals") < 1)
        {
            EncryptedPlayerPrefs.SetInt("Medals", 1);
        }
        else if (MountainMoveRunner.level == 3 && EncryptedPlayerPrefs.GetInt("Medals") < 2)
        {
            EncryptedPlayerPrefs.SetInt("Medals", 2);
        }
        else if (MountainMoveRunner.level == 5 && EncryptedPlayerPrefs.GetInt("Medals") < 3)
        {
            EncryptedPlayerPrefs.SetInt("Medals", 3);
        }

        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);
        GetComponent<Animator>().SetBool("Leave", true);
        ParticleSystem.EmissionModule emission = GetComponent<ParticleSystem>().emission;
        emission.rateOverTime = 0;
        GetComponent<ParticleSystem>().Emit(5);
        // Waits until every particle, including the burst of 5, is gone before hiding the parent.
        yield return new WaitUntil(() => GetComponent<ParticleSystem>().particleCount == 0);
        transform.parent.gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name == "FishRunner")
        {
            fishRunner = coll.transform;
            GetComponent<BoxCollider2D>().enabled = false;
            takeMedal = TakeMedal();
            StartCoroutine(takeMedal);
        }
    }
}
