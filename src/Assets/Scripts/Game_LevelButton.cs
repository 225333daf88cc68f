/*
 * Level-select button that reads its level number from its own object name, hides its lock when
 * that level is unlocked in prefs, and starts the game at that level when pressed.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;
public class Game_LevelButton : MonoBehaviour {

    int Num;
    GameManager GM;
    void Awake()
    {
         GM = FindObjectOfType<GameManager>();
        // number of levels
        if (PlayerPrefs.GetInt("Game_LevelsUnlocked") == 0)
            PlayerPrefs.SetInt("Game_LevelsUnlocked", 1);
    }
	// Use this for initialization
	void OnEnable () {
        // Splits on runs of non-digits and keeps the last number found: "Level_12" gives 12.
        string[] nameParts = Regex.Split(transform.name, @"\D+");
        foreach (string value in nameParts)
        {
            int i;
            if (int.TryParse(value, out i))
            {
                Num = i;

            }
        }

        if(Num<= PlayerPrefs.GetInt("Game_LevelsUnlocked"))
        {
            transform.Find("LevelLock").gameObject.SetActive(false);
        }
	}
	
   public void LevelButtonPressed()
    {
        if(Num <= PlayerPrefs.GetInt("Game_LevelsUnlocked"))
        {
           
            // Button numbers count from 1, CurrentLevel from 0.
            GM.CurrentLevel = (Num - 1);
            GM.StartGame();
            GM.SM.ClickSound();
        }

    }

}
