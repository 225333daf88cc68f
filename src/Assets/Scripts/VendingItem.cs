/*
 * Handles an item the machine has dropped. ReviewItem moves it to the GameManager's review spot,
 * turns on its rotater and the rotating background, and sets the tutorial to step 2. RemoveItem
 * takes it off the dropped list and destroys it.
 */
using UnityEngine;

public class VendingItem : MonoBehaviour {

    public bool Bought, GoToItemReview;

    GameManager GM;

    void Awake()
    {
        GM = FindObjectOfType<GameManager>();
    }

    public void ReviewItem()
    {
        transform.position = GM.ItemReviewPos.position;
        GetComponent<ObjectRotater>().enabled = true;
        GM.UI_RotatingBG.SetActive(true);
        GoToItemReview = true;

        // tutorial
        GM.tutorialint = 2;
        GM.NextTutorial();
    }

    public void RemoveItem()
    {
        GM.DroppedItems.Remove(gameObject);
        GM.UI_RotatingBG.SetActive(false);
        Destroy(gameObject);
    }
}
