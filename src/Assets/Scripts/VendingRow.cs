/*
 * Runs one row of the machine. SetVariables finds the GameManager and shows the price, and it must
 * run before BuyItem, which relies on that reference. BuyItem takes Price from the inserted money,
 * drops a copy of the row's item at DropPos and counts it. A non-level item outside endless mode
 * then ends the game; otherwise the level finishes once ItemsBought reaches the count for
 * CurrentLevel.
 */
using UnityEngine;

public class VendingRow : MonoBehaviour {

    public GameObject Arrow;
    // price in cents
    public int Price;
    public bool IsLevelItem;

    // the item this row sells and where it drops
    public GameObject Item;
    public Transform DropPos;
    public TextMesh PriceTxt;

    GameManager GM;

    public void SetVariables()
    {
        GM = FindObjectOfType<GameManager>();
        PriceTxt.text = GM.CentsToString(Price);
    }

    public void BuyItem()
    {
        // Too little money changes nothing: with 60 inserted and a Price of 70, nothing is charged
        // or dropped.
        if (GM.MoneyInVendingMachine < Price)
            return;

        GM.AddMoney(-Price);
        GameObject DroppedItem = Instantiate(Item);
        DroppedItem.transform.position = DropPos.position;
        DroppedItem.GetComponent<VendingItem>().Bought = true;
        GM.DroppedItems.Add(DroppedItem);
        GM.HasItemWaiting = true;
        GM.ItemsBought++;

        // tutorial
        GM.tutorialint = 1;
        GM.NextTutorial();

        if (!GM.EndlessMode && !IsLevelItem)
        {
            GM.MachineExplosion.Play();
            GM.MachineSmoke.Play();
            GM.MachineSmoke2.Play();
            GM.StartCoroutine(GM.GameOver());
        }
        else if (GM.ItemsBought >= GM.Levels[GM.CurrentLevel])
        {
            // unlock the next level
            if (!GM.EndlessMode && PlayerPrefs.GetInt("Game_LevelsUnlocked") < GM.CurrentLevel + 2)
                PlayerPrefs.SetInt("Game_LevelsUnlocked", GM.CurrentLevel + 2);

            // Also reached in endless mode, where no level is unlocked. For example, a count of 2
            // finishes the level on the second purchase.
            GM.StartCoroutine(GM.LevelFinished());
        }
    }
}
