using UnityEngine;

public class Socials : MonoBehaviour {

    // the game's store page
    public void RateGame()
    {
        Application.OpenURL("market://details?id=" + Application.identifier);
    }
}
