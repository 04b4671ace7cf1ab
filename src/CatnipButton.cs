/*
 * Runs a catnip button driven by EasyTouch touches and by the particle system on its third child.
 * On enable it sets emission to 5 per second with a random arc and subscribes to touch start. It
 * enables its box collider only when the settings button's collider is on. A first-finger touch on
 * this object plays a sound, stops its coroutines, sets the Touch animator flag and disables the
 * collider. It then calls ActivateCatnip on every cat button whose puppet is active. The other
 * methods switch emission off or burst 10 particles, or wait for zero particles before hiding the
 * parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatnipButton : MonoBehaviour
{
    public CircleCollider2D settingsButton;

    public CatsButton[] catButtons;
    private ParticleSystem.EmissionModule emi;
    private ParticleSystem.ShapeModule shape;
    private void OnEnable()
    {
        emi = transform.GetChild(2).GetComponent<ParticleSystem>().emission;
        shape = transform.GetChild(2).GetComponent<ParticleSystem>().shape;

        emi.rateOverTime = 5;
        shape.arcMode = ParticleSystemShapeMultiModeValue.Random;

        EasyTouch.On_TouchStart += On_TouchStart;

        if (settingsButton.enabled)
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    void LeaveCatnip()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        emi.rateOverTime = 0;
    }

    IEnumerator Finish()
    {


        yield return new WaitUntil(() => transform.GetChild(2).GetComponent<ParticleSystem>().particleCount == 0);

        transform.parent.gameObject.SetActive(false);
    }

    void EmitParticles()
    {
        emi.rateOverTime = 0;
        shape.arcMode = ParticleSystemShapeMultiModeValue.BurstSpread;

        transform.GetChild(2).GetComponent<ParticleSystem>().Emit(10);
    }

    void ActivatePowerUp()
    {
        for (int i = 0; i < catButtons.Length; i++)
        {
            if (catButtons[i].catPuppet.gameObject.activeSelf)
            {
                catButtons[i].ActivateCatnip();
            }
        }
    }

    void On_TouchStart(Gesture gesture)
    {
        //if the touched gameobject is the one attached to script
        if (gesture.pickObject == gameObject && gesture.fingerIndex == 0)
        {
            GetComponent<AudioFromAnim>().PlayAudioSFX(0, 0.3f);
            StopAllCoroutines();
            GetComponent<Animator>().SetBool("Touch", true);

            GetComponent<BoxCollider2D>().enabled = false;

            ActivatePowerUp();
        }
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    /// <summary>
    /// Unsubscribing here as well as in OnDisable keeps the static touch event from calling this
    /// handler after the object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }
}
