using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A badge showing the sum of its counters; hidden while the sum is 0.
/// </summary>
public class CounterView : MonoBehaviour
{
    public Text countText;
    public GameObject badge;

    List<ObservableVariable<int>> counters = new List<ObservableVariable<int>>();

    public void AddCounters(params ObservableVariable<int>[] add) {
        foreach (var c in add) {
            counters.Add(c);
            c.Updated += UpdateView;
        }
        UpdateView();
    }

    void UpdateView() {
        int sum = 0;
        foreach (var c in counters)
            sum += c.Value;
        if (countText != null)
            countText.text = sum.ToString();
        if (badge != null)
            badge.SetActive(sum > 0);
    }
}
