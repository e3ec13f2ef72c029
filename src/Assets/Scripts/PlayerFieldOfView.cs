/*
 * Keeps availableCovers as the Cover-tagged objects this transform can see directly. A coroutine
 * waits 0.2 seconds and fills the list with every tagged object, then every 0.2 seconds rebuilds
 * it from scratch, so between the first fill and the first check the list holds all covers
 * unfiltered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerFieldOfView : MonoBehaviour
{
    public string coverTag = "Cover";

    public List<GameObject> availableCovers;

    void Start()
    {
        availableCovers = new List<GameObject>();
        StartCoroutine(FOVRoutine());
    }
    private IEnumerator FOVRoutine()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);

        yield return wait;
        GameObject[] covers = GameObject.FindGameObjectsWithTag(coverTag);
        foreach (GameObject cover in covers)
        {
            availableCovers.Add(cover);
        }

        while (true)
        {
            yield return wait;
            FieldOfViewCheck();
        }
    }
    private void FieldOfViewCheck()
    {
        // Clear the list at the start of each check
        availableCovers.Clear();
        GameObject[] covers = GameObject.FindGameObjectsWithTag(coverTag);
        foreach (GameObject cover in covers)
        {
            if (cover == null)
            {
                Debug.LogWarning("Cover object is null!");
                continue; // Skip to the next iteration if the cover object is null
            }
            // A cover counts as visible only if the first collider hit by the unlimited ray toward
            // its pivot belongs to that cover's own transform, so a collider on a child or
            // anything in between leaves it out.
            Ray ray = new Ray(transform.position, cover.transform.position - transform.position);
            if (Physics.Raycast(ray, out RaycastHit hit, Mathf.Infinity) && hit.transform == cover.transform)
            {
                availableCovers.Add(cover);
            }
            else
            {
                availableCovers.Remove(cover);
            }
        }
    }
}
