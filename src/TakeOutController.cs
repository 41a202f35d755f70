using UnityEngine;

// Flies like a kebab; only the boss's ground throws fly level.
public class TakeOutController : KebabController
{
    public bool thrown;

    // Start is called before the first frame update
    void Start()
    {
        // A thrown take-out flies level; a dropped one keeps its gravity and falls as it moves.
        if(thrown)
        {
            GetComponent<Rigidbody2D>().gravityScale = 0;
            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        }
    }
}
