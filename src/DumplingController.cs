using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DumplingController : Enemy
{
    public float x_mod;
    public float y_mod;
    // Start is called before the first frame update
    void Start()
    {
        // Single impulse at spawn sets the whole arc; gravity from the Rigidbody2D does the rest.
        GetComponent<Rigidbody2D>().AddForce(transform.up * y_mod + transform.right * x_mod, ForceMode2D.Impulse);
        StartCoroutine(Deaths());

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Removes the dumpling half a second after spawning, whether or not it was hit.
    /// </summary>
    IEnumerator Deaths()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    public override void Death()
    {
        base.Death();
        Destroy(gameObject);
    }
}
