/*
 * Closes the reminder popup when its button is released. It shows the task button, starts
 * ActivateIdle repeating on the climate logic, disables this collider, and fades and shrinks the
 * popup. After 0.3 seconds it re-enables the main menu's colliders and deactivates the
 * grandparent. On enable, the text on the parent's second child is sized 0.83 for language index 9
 * and 0.95 otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CancelRemember : MonoBehaviour
{
    private Vector3 originalSize;
    public GameObject mainMenu;
    public GameObject taskButton;

    public ClimateLogic climateLogic;
    public Animator fadeRemember;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("language") == 9)
        {
            transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().Size = .83f;
        }

        else
        {
            transform.parent.GetChild(1).GetComponent<EasyFontTextMesh>().Size = .95f;
        }
    }

    void Start()
    {
        originalSize = transform.localScale;
    }

    IEnumerator DeactivateBanner()
    {
        taskButton.gameObject.SetActive(true);
        // The repeat is scheduled on the ClimateLogic component, not on this one. It starts at
        // once and then repeats every second.
        climateLogic.InvokeRepeating("ActivateIdle", 0, 1f);

        GetComponent<CircleCollider2D>().enabled = false;

        fadeRemember.SetBool("Fade", false);
        GetComponent<AudioFromAnim>().PlayAudioSFX(0, 1);

        transform.parent.GetComponent<Animator>().SetBool("Grow", false);

        yield return new WaitForSeconds(.3f);

        foreach (var item in mainMenu.GetComponentsInChildren<Collider2D>())
        {

            item.enabled = true;
        }


        transform.parent.parent.gameObject.SetActive(false);
    }

    private void OnMouseDown()
    {
        transform.localScale *= .8f;
    }

    private void OnMouseUp()
    {

        transform.localScale = originalSize;
        StartCoroutine(DeactivateBanner());
    }
}
