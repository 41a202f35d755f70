using UnityEngine;

public class TakeOutController : Enemy
{
    public enum direction
    {
        LEFT,
        RIGHT,
    }
    public direction current_direction;
    public bool thrown;
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        // A thrown take-out flies level; a dropped one keeps its gravity and falls as it moves.
        if(thrown)
        {
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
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
