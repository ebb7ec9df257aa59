/*
 * Shows one popup panel at a time: opening the daily or purchase panel hides the start screen and
 * the snake, and closing it brings both back.
 */
using UnityEngine;


public class ConstComponents : MonoBehaviour
{
  public GameObject StartObj;
  public GameObject DailyRObj;
  public GameObject PurchaseObj;
  public GameObject snakeRoot;


  public void OnDailyShow()
  {
    DailyRObj.SetActive(true);
    StartObj.SetActive(false);
    snakeRoot.SetActive(false);
  }

  /// <summary>
  /// The close handlers turn the start screen and snake back on without checking whether the other
  /// panel is still open.
  /// </summary>
  public void OnDailyCross()
  {
    StartObj.SetActive(true);
    DailyRObj.SetActive(false);
    snakeRoot.SetActive(true);
  }

  public void OnPurchaseShow()
  {
    PurchaseObj.SetActive(true);
    StartObj.SetActive(false);
    snakeRoot.SetActive(false);
  }

  public void OnPurchaseCross()
  {
    StartObj.SetActive(true);
    PurchaseObj.SetActive(false);
    snakeRoot.SetActive(true);
  }
}
