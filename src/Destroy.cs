/*
 * Removes its game object one second after it starts, through a coroutine launched in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroy : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(DestroyObj());
    }

    void Update()
    {

    }

    IEnumerator DestroyObj()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
