/*
 * Starts each cloud's animation when enabled. Normal clouds get a staggered phase, a random speed
 * and a height slot from 0 to 4 on the parent. A new slot never repeats the one any instance
 * picked just before. Storm clouds play a slow storm animation, and cloud 1 plays it half a cycle
 * ahead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudController : MonoBehaviour
{
    public bool storm;
    public int cloudNumber;
    
    public List<int> cloudPos;

    private void OnEnable()
    {
        if (!storm)
        {
            // The phase offset is 0.25 per cloudNumber, so cloud 2 starts at normalized time 0.5.
            GetComponent<Animator>().Play("CloudMovement", 0, 0.25f * cloudNumber);
            ResetClouds();
        }
        else
        {
            if (cloudNumber == 1)
                GetComponent<Animator>().Play("StormMovement", 0, 0.5f);
            else
                GetComponent<Animator>().Play("StormMovement", 0, 0);

            GetComponent<Animator>().speed = 0.3f;
        }
    }

    private void ResetClouds()
    {
        if (!storm)
        {
            cloudPos = new List<int>() { 0, 1, 2, 3, 4 };
           
            GetComponent<Animator>().speed = Random.Range(0.2f, 0.6f);
            
            // On the first call this removes nothing, because lastUsed starts at 5. Later calls
            // drop the previous slot, leaving four choices.
            cloudPos.Remove(lastUsed);
            lastUsed = cloudPos[Random.Range(0, cloudPos.Count)];
            transform.parent.localPosition = new Vector3(0, lastUsed, 0);
        }
    }

    /// <summary>
    /// This is static, so every instance shares it.
    /// </summary>
    static int lastUsed = 5;


}
