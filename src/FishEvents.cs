/*
 * On each enable, makes the first child's sprite fully opaque and turns its Animator off. Jump and
 * arrow calls go to the MiniGame1 on the parent, and the line's bait is pointed at a mouth part or
 * at child 2.
 */
using UnityEngine;

public class FishEvents : MonoBehaviour {

    public LineBehaviour line;
    // Use this for initialization
    void OnEnable () {
        // Color is a struct, so the copy is changed and then assigned back.
        var aux = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
        aux.a = 1;
        transform.GetChild(0).GetComponent<Animator>().enabled = false;
        transform.GetChild(0).GetComponent<SpriteRenderer>().color = aux;
    }
	
    void JumpStarted()
    {
        transform.parent.GetComponent<MiniGame1>().JumpStarted();
    }

    void DissapearArrow()
    {
        transform.parent.GetComponent<MiniGame1>().DissappearArrow();
    }

    void JumpEnded()
    {
        transform.parent.GetComponent<MiniGame1>().JumpEnded();
        
    }

    void LineToMouth()
    {
        // Scans the children of child 3's first child in order and takes the first whose name
        // contains Mouth or equals extraPart0; if none match, bait is left as it was.
        for(int i = 0; i < transform.GetChild(3).GetChild(0).childCount; i++)
        {
            if (transform.GetChild(3).GetChild(0).GetChild(i).name.Contains("Mouth"))
            {
                line.bait = transform.GetChild(3).GetChild(0).GetChild(i);
                break;
            }

            else if(transform.GetChild(3).GetChild(0).GetChild(i).name == "extraPart0")
            {
                line.bait = transform.GetChild(3).GetChild(0).GetChild(i);
                break;            }
        }
    }

    void LineToSplash()
    {
        line.bait = transform.GetChild(2);
    }
}
