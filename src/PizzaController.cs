using UnityEngine;

public class PizzaController : MonoBehaviour
{
    public static PizzaController instance;

    // The score popup prefab, a Text
    public GameObject score;

    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// A boss is hurt only while it can take damage and is not hurt already; the action it was doing
    /// is kept so that it can go back to it. Any other enemy dies.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        ChineseController chinese = collision.gameObject.GetComponent<ChineseController>();
        GreekController greek = collision.gameObject.GetComponent<GreekController>();
        Enemy enemy = collision.gameObject.GetComponent<Enemy>();
        if (chinese != null)
        {
            if (chinese.can_take_damage && chinese.current_action != ChineseController.boss_action.DAMAGED)
            {
                chinese.interrupted_action = chinese.current_action;
                chinese.current_action = ChineseController.boss_action.DAMAGED;
            }
        }
        else if (greek != null)
        {
            if (greek.can_take_damage && greek.current_action != GreekController.boss_action.DAMAGED)
            {
                greek.interrupted_action = greek.current_action;
                greek.current_action = GreekController.boss_action.DAMAGED;
            }
        }
        else if (enemy != null)
        {
            enemy.Death();
        }
    }
}
