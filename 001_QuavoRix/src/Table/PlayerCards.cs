using System.Collections.Generic;
using UnityEngine;

/// <summary>The cards dealt to a seat, in order.</summary>
public class PlayerCards : MonoBehaviour {
    public List<GameCard> cards = new List<GameCard>();

    public void FlipCards(bool faceDown) {
        for (int i = 0; i < cards.Count; i++) {
            cards[i].Flip(faceDown, true);
        }
    }
}
