using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One dealt card (the pool's prefab of its number). back shows when it lies face down, cover when the player covered
/// it, discardMark when it is picked to discard. A click picks or unpicks it on its seat.
/// </summary>
public class GameCard : MonoBehaviour, IPointerClickHandler {
    public Image image;
    public GameObject back;
    public GameObject cover;
    public GameObject discardMark;
    public int number;
    public bool covered;

    public void Flip(bool down, bool animate) {
        back.SetActive(down);
    }

    public void Cover(bool set, bool animate = false) {
        covered = set;
        cover.SetActive(set);
    }

    public void SelectToDiscard(bool selected, bool animate) {
        discardMark.SetActive(selected);
    }

    public void OnPointerClick(PointerEventData eventData) {
        var seat = GetComponentInParent<GameSeat>();
        if (seat != null) seat.UpdateCardsSelection(false, transform.GetSiblingIndex());
    }
}
