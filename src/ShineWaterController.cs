/*
 * When enabled, starts each child's Shine animation at a random point of the clip (0.2 to 1) and a
 * random speed (0.2 to 0.5), so the shines do not pulse together.
 */
using UnityEngine;

public class ShineWaterController : MonoBehaviour {

    public bool runnerShine;

    void OnEnable(){
		// In runner mode the Animator sits on each child's first child rather than on the child
		// itself.
		if (runnerShine) {
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).GetChild (0).GetComponent<Animator> ().Play ("Shine", 0, Random.Range (0.2f, 1f));
				transform.GetChild (i).GetChild (0).GetComponent<Animator> ().speed = Random.Range (0.2f, 0.5f);
			}
		} else {
			for (int i = 0; i < transform.childCount; i++) {
				transform.GetChild (i).GetComponent<Animator> ().Play ("Shine", 0, Random.Range (0.2f, 1f));
				transform.GetChild (i).GetComponent<Animator> ().speed = Random.Range (0.2f, 0.5f);
			}
		}
    }

    void ResetClouds(){
    }
}
