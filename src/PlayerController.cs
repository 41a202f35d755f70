/*
 * Keeps the first PlayerController to wake as the static instance and holds its grounded flag.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController instance;
    public bool grounded;

    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }
}
