/*
 * When an object named FishRunner enters this trigger, starts the game logic's end coroutine and
 * the fish's own death coroutine.
 */
using UnityEngine;

public class SpikesRunner : MonoBehaviour {

    public AquariumGameLogic3 gameLogic3;

    void OnEnable()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name == "FishRunner")
        {
            gameLogic3.StartCoroutine(gameLogic3.EndGame());
            coll.GetComponent<FishGame3Aquarium>().StartCoroutine(coll.GetComponent<FishGame3Aquarium>().KillFish());
        }
    }
}
