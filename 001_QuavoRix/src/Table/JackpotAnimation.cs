using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The jackpot hit: shown over the winners' seats (players, with playersAmount each), the won amount scrolling
/// in jackpotAmountScroll; it hides itself after duration seconds.
/// </summary>
public class JackpotAnimation : MonoBehaviour {
    public Transform[] players = new Transform[0];
    public double[] playersAmount = new double[0];
    public TextEffectScroll jackpotAmountScroll;
    public UIList playersAmountList;
    public float duration = 5;

    void OnEnable() {
        playersAmountList.ClearItems();
        for (int i = 0; i < players.Length; i++) {
            var item = playersAmountList.AddNewItem();
            item.transform.position = players[i].position;
            item.GetComponentInChildren<Text>(true).text = UserStatics.currencySign + " " + playersAmount[i].ToFormattedString();
        }
        Invoke("Hide", duration);
    }

    void Hide() {
        gameObject.SetActive(false);
    }
}
