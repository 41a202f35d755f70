using UnityEngine;

public class SkinPurchase : MonoBehaviour
{
    // Set on each card prefab: only the default skin is owned, and nothing here buys one.
    public bool owned;
    // Marks the card that character select has just put in the centre.
    public bool active;
}
