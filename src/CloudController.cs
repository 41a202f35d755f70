/*
 * Drifts a cloud sideways each frame and destroys it 60 seconds after Start. Start forces RIGHT,
 * so the random step of 0.0005 to 0.02 per frame is the one in use; LEFT would move a fixed 0.001.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudController : MonoBehaviour
{
    public enum direction
    {
        LEFT,
        RIGHT
    }
    public direction current_direction;

    // Start is called before the first frame update
    void Start()
    {
        current_direction = direction.RIGHT;
        StartCoroutine(Death());
    }

    // Update is called once per frame
    void Update()
    {
        if(current_direction == direction.RIGHT)
        {
            transform.position = new Vector3(transform.position.x + Random.Range(0.0005f, 0.02f), transform.position.y, transform.position.z);
        }
        else if(current_direction == direction.LEFT)
        {
            transform.position = new Vector3(transform.position.x - 0.001f, transform.position.y, transform.position.z);
        }
    }

    IEnumerator Death()
    {
        // The lifetime is fixed, however far the cloud has drifted.
        yield return new WaitForSeconds(60f);
        Destroy(gameObject);
    }
}
