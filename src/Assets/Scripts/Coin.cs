using System.Collections;
using UnityEngine;

public class Coin : MonoBehaviour {

    // value in cents: 1d = 100, 50c = 50, 10c = 10
    public int Cents;

    GameManager GM;

    void Awake()
    {
        GM = FindObjectOfType<GameManager>();
    }

    // spawned from the pool: drop through the slot
    void OnEnable()
    {
        StartCoroutine(Drop());
    }

    IEnumerator Drop()
    {
        yield return new WaitForSeconds(0.5f);
        GM.AddMoney(Cents);
        GM.CoinRemover.Play();
        GM.NextTutorial();

        // back to the pool
        gameObject.SetActive(false);
    }
}
