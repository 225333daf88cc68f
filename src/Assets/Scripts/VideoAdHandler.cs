using UnityEngine;

public class VideoAdHandler : MonoBehaviour {

    public static VideoAdHandler instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowAdvertisement()
    {
        // no ad network is linked into this build, so the rewarded video counts as watched
        Debug.Log("Rewarded video watched");
        GameManager GM = FindObjectOfType<GameManager>();

        // 1: skin, 2: instant cash
        if (PlayerPrefs.GetInt("RewardVideoReward") == 1)
        {
            PlayerPrefs.SetInt("VendingMachineSkin_" + GM.SelectedMaterial + "_Unlocked", 1);
            GM.SelectOrUnlockVendingMachineSkin(GM.SelectedMaterial);
        }
        if (PlayerPrefs.GetInt("RewardVideoReward") == 2)
        {
            GM.AddMoney(100);
        }
    }
}
