using UnityEngine;

public class Enemy : MonoBehaviour
{
    // Set on the prefab; each boss finds its own sprite in Start.
    public Animator anim;
    public SpriteRenderer sprite;
    public bool dead;

    /// <summary>
    /// Marks the enemy dead; the projectiles override it to remove themselves as well.
    /// </summary>
    public virtual void Death()
    {
        dead = true;
    }
}
