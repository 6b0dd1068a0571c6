using UnityEngine;
using UnityEngine.UI;

/// <summary>A stack of chips showing an amount; hidden for none.</summary>
public class ChipsStack : MonoBehaviour {
    public double amount;
    public Text amountText;

    public void SetAmount(double amt) {
        amount = amt;
        amountText.text = amt.ToFormattedString();
        gameObject.SetActive(amt > 0);
    }

    public void DuplicateTo(ChipsStack other) {
        other.SetAmount(amount);
    }
}
