/*
 * A flower pot starts falling when it is hit by a pigeon, by anything on layer 13 or by another
 * flower. While falling it is tagged enemy, and it breaks on a later ground or AC-unit hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlowerController : MonoBehaviour
{
    private bool falling;

    void Start()
    {
        falling = false;
    }

    void Update()
    {
        // Re-applied every frame while falling, so the enemy tag holds until a landing sets the
        // tag to flower.
        if (falling)
        {
            transform.tag = "enemy";
        }
    }

    IEnumerator hit()
    {
        // For 0.3 seconds no collision registers on this pot, so the knock that started the fall
        // can't be followed at once by a landing.
        GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSeconds(0.3f);
        GetComponent<BoxCollider2D>().enabled = true;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("pigeon") || collision.gameObject.layer == 13 || (collision.gameObject.CompareTag("flower")))
        {
            falling = true;
            GetComponent<Animator>().SetBool("falling", true);
            StartCoroutine(hit());
        }
        // A knock only starts the fall; the next hit on the ground or an AC unit ends it.
        else if (collision.gameObject.CompareTag("ground") || collision.gameObject.CompareTag("ac_unit") || collision.gameObject.CompareTag("flower") || collision.gameObject.CompareTag("pigeon"))
        {
            // Only a pot that is already falling breaks; a resting pot touching the ground or an
            // AC unit is unchanged.
            if (falling)
            {
                falling = false;
                GetComponent<Animator>().SetBool("broken", true);
                transform.tag = "flower";

            }
        }
    }
}
