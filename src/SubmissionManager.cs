using UnityEngine;
using UnityEngine.UI;

public class SubmissionManager : MonoBehaviour
{
    public static SubmissionManager instance;

    private char[] initials = { 'A', 'A', 'A' };
    private int cursor;

    private void Awake() 
    {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        ShowInitials();
    }

    // Up and Down step the letter under the cursor through A to Z, wrapping at both ends.
    public void Up()
    {
        initials[cursor] = initials[cursor] == 'Z' ? 'A' : (char)(initials[cursor] + 1);
        ShowInitials();
    }

    public void Down()
    {
        initials[cursor] = initials[cursor] == 'A' ? 'Z' : (char)(initials[cursor] - 1);
        ShowInitials();
    }

    /// <summary>
    /// Moves to the next letter; after the last one the initials and the score are saved.
    /// </summary>
    public void Next()
    {
        if (cursor < initials.Length - 1) {
            cursor++;
        } else {
            PlayerPrefs.SetString("initials", new string(initials));
            PlayerPrefs.SetInt("score", ScoreManager.instance.current_score);
            PlayerPrefs.Save();
        }
    }

    public void Back()
    {
        if (cursor > 0) {
            cursor--;
        }
    }

    void ShowInitials()
    {
        GetComponent<Text>().text = new string(initials);
    }
}
