using UnityEngine;

public class PlayerGroundCheck : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Runs on every physics step while a trigger overlaps. Ground or ac_unit contact only ever
    /// sets grounded to true; only the pizza branch sets it to false.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision) 
    {
        if (collision.gameObject.CompareTag("ground") || collision.gameObject.CompareTag("ac_unit"))
            PlayerController.instance.grounded = true;
        // if the player is on the pizza, depending on how big their collider is at the moment and how high the pizza is
        // only make them grounded if they are above the pizza
        else if (collision.gameObject.CompareTag("pizza"))
        {
            // The player counts as on the pizza only if the point 0.35 above the player's position
            // is above the pizza's top edge. For example, a pizza at y=2 with height 1 has its top
            // at 2.5, so the player's y must exceed 2.15.
            float player_bottom =  PlayerController.instance.transform.position.y + 0.35f;
            float pizza_top = collision.gameObject.transform.position.y + PizzaController.instance.GetComponent<BoxCollider2D>().bounds.size.y / 2;
            if (player_bottom > pizza_top) {
                PlayerController.instance.grounded = true;
            } else {
                PlayerController.instance.grounded = false;
            }
        }
    }
}
