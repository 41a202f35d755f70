/*
 * Keeps the first DataManager to wake as the static instance, with a checkpoint count that Awake
 * loads from PlayerPrefs and UpdateData writes back and saves.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static DataManager instance;
    public int total_checkpoints;

    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
        // The count is kept across runs in PlayerPrefs.
        total_checkpoints = PlayerPrefs.GetInt("total_checkpoints");
    }

    public void UpdateData()
    {
        PlayerPrefs.SetInt("total_checkpoints", total_checkpoints);
        PlayerPrefs.Save();
    }
}
