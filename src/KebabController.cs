/*
 * Moves a thrown kebab horizontally by speed once per frame, so the distance covered per second
 * follows the frame rate. Death runs the base Enemy handling and then destroys it.
 */
using UnityEngine;

public class KebabController : Enemy
{
    public enum direction
    {
        LEFT,
        RIGHT,
    }
    public direction current_direction;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Any value other than RIGHT moves it left.
        if(current_direction == direction.RIGHT)
        {
            transform.position = new Vector3(transform.position.x + speed, transform.position.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(transform.position.x - speed, transform.position.y, transform.position.z);
        }
    }

    public override void Death()
    {
        base.Death();
        Destroy(gameObject);
    }
}
