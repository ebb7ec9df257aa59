/*
 * Shows the stored coin total. Trigger contact either gives a "Coin" object the UI transform to
 * fly to, or adds one to the "Coins" value in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class bigTScript : MonoBehaviour
{

    public Transform coinsHolderUI;
    public int coins;
    public Text coinsText;
    void Start()
    {
        coins = PlayerPrefs.GetInt("Coins", 0);
        coinsText.text = coins.ToString();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.tag == "Coin")
        {
            collision.GetComponent<coinScript>().coinsHolder = coinsHolderUI;
        }
        if (collision.tag == "coinInc")
        {
            // Rereads the stored value rather than the field, so the total follows PlayerPrefs.
            coins = PlayerPrefs.GetInt("Coins", 0) + 1;
            PlayerPrefs.SetInt("Coins", coins);
            coinsText.text = coins.ToString();
        }
    }
}
