/*
 * Gives each background layer a random starting height and animation phase whenever it is enabled,
 * so every round begins with a different scenery layout.
 */
using UnityEngine;

public class BgMountainRunner : MonoBehaviour
{

    public bool shineWaterRunner;
    public int mountainSeccion;
    void OnEnable()
    {
        ResetClouds();
        if (!shineWaterRunner)
        {

            // Section 1 starts 20–30% into the clip and others 70–80%, so two sections stay about
            // half a loop apart.
            if (mountainSeccion == 1)
            {
                GetComponent<Animator>().Play("MoveMountain", 0, Random.Range(0.2f, 0.3f));
            }
            else
            {
                GetComponent<Animator>().Play("MoveMountain", 0, Random.Range(0.7f, 0.8f));
            }

        }
        else
        {
            GetComponent<Animator>().speed = Random.Range(1.4f, 1.8f);
            // Water layers start 0.2 per section in, so section 3 starts at 60%.
            GetComponent<Animator>().Play("MoveMountain", 0, 0.2f * mountainSeccion);
        }

    }

    void ResetClouds()
    {

        if (!shineWaterRunner)
        {
            float startingYPosition= Random.Range(-3f, -0.11f);
            
            transform.parent.localPosition = new Vector3(0, startingYPosition, 0);
           
        }
        else
        {
            float startingYPosition2 = Random.Range(1.5f, 4f);
            transform.GetChild(0).localPosition = new Vector3(0, startingYPosition2, 0);
        }

    }
}
