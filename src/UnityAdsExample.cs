/*
 * Turns the Button on the same GameObject into a rewarded-ad trigger. Each frame the button is
 * clickable only while Unity Ads reports the placement ready. A click shows the ad, and the result
 * callback only logs whether it finished, was skipped or failed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour
{
    private Button m_Button;
    public string placementId = "rewardedVideo";
    void Start()
    {
        m_Button = GetComponent<Button>();
        // Without a Button component, nothing is wired and Update does nothing.
        if (m_Button) m_Button.onClick.AddListener(ShowAd);
    }

    void Update()
    {
        if (m_Button) m_Button.interactable = Advertisement.IsReady(placementId);
    }

    void ShowAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;
        Advertisement.Show(placementId, options);
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
