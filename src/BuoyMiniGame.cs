/*
 * Forwards parameterless calls received by the buoy object to the assigned MiniGame1, clears the
 * Animator's Crash flag on each enable, and can deactivate itself.
 */
using UnityEngine;

public class BuoyMiniGame : MonoBehaviour {
    
    public MiniGame1 minigame1;

	// Use this for initialization
	void OnEnable () {

        GetComponent<Animator>().SetBool("Crash", false);
    }
	
    void CatArrow()
    {
        minigame1.CatArrow();
    }

    void CatJump()
    {
        minigame1.CatJump();

    }

    void CatCrash()
    {
        minigame1.CatCrash();
    }

    void DissapearArrow()
    {
        minigame1.DissappearArrow();
    }

    void BuoyEnd()
    {
        // Deactivating means the next enable reruns OnEnable, clearing Crash again.
        gameObject.SetActive(false);

    }

    void JumpAnimation()
    {
        minigame1.JumpAnimation();
    }
}
