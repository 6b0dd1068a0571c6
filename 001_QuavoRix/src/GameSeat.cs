/*
 * Drives one seat at a poker table. It shows the occupant's name, avatar and balance, switches the
 * seat between exclusive action states, runs the per-second turn countdown, lays out bet chips by
 * denomination and positions dealt cards. State lives in the scene: fold status is read back from
 * the fold indicator, and chips and cards are pooled children of holder transforms. The countdown
 * coroutine is kept in cr so that each new countdown replaces the last. Cards are spawned and
 * despawned through OPool under the seat-dependent pool name, so spawning and clearing must use
 * the same pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Poker;

public class GameSeat : MonoBehaviour
{

    public GameTable gameTable;
    public bool mySeat = false;

    public uString username;
    public string avatar;
    public int id;

    public bool isPlayer;

    public uNumber amount;
    public uNumber winAmount;
    public uString handRanking;

    public uNumber counter;

    [BoxGroup("On-Off Elements")]
    public GameObject onWaitElements;

    [BoxGroup("On-Off Elements")]
    public GameObject onTurnElements;

    [BoxGroup("On-Off Elements")]
    public GameObject onDiscardElements;

    [BoxGroup("On-Off Elements")]
    public GameObject onBetElements;

    [BoxGroup("On-Off Elements")]
    public GameObject onSelectFaceUpElements;

    [BoxGroup("On-Off Elements")]
    public GameObject on7StudDiscardElements;

    [BoxGroup("On-Off Elements")]
    public GameObject showMuckElements;

    [BoxGroup("On-Off Elements")]
    public GameObject lastBetElements;


    [BoxGroup("States Indicators")]
    public GameObject dealerIndicator;
    [BoxGroup("States Indicators")]
    public GameObject smallBlindIndicator;
    [BoxGroup("States Indicators")]
    public GameObject bigBlindIndicator;

    [BoxGroup("States Indicators")]
    public GameObject foldIndicator;

    [BoxGroup("States Indicators")]
    public GameObject discardIndicator;

    [BoxGroup("States Indicators")]
    public GameObject winnerIndicator;



    [BoxGroup("Badugi")]
    public GameObject badugiDiscardIndicatorsParent;

    [BoxGroup("Badugi")]
    [HideInInspector]
    public uString[] badugiDiscardCounts = new uString[3];



    [BoxGroup("Card Transforms")]
    public Transform cardsPoseRef;

    [BoxGroup("Card Transforms")]
    public Transform cardHidePos;

    [BoxGroup("Bet Chips")]
    public Transform[] betChipsStacks;

    /// <summary>
    /// Chip denominations in ascending order, alternating 1 and 5 times a power of ten.
    /// UpdateChipsStack walks them from the largest down and sends each group of four consecutive
    /// denominations to one stack (index / 4).
    /// </summary>
    private List<long> chipsAvailable = new List<long>() {1, 5, 10, 50, 100, 500,
            1000, 5000, 10000, 50000, 100000, 500000,
            1000000, 5000000, 10000000, 50000000, 100000000, 500000000,
            1000000000, 5000000000, 10000000000, 50000000000, 100000000000, 500000000000};

    [BoxGroup("Avatar")]
    public uImage avatarImages;
    public string baseUrl = string.Empty;

    [BoxGroup("UI Elements")]
    public Text[] usernameTexts;

    [BoxGroup("UI Elements")]
    public Text[] amountTexts;

    [BoxGroup("UI Elements")]
    public Text[] counterTexts;

    [BoxGroup("UI Elements")]
    public Slider[] counterSliders;

    [BoxGroup("UI Elements")]
    public Text roomMsgText;

    [BoxGroup("UI Elements")]
    public Text placedBetTypeText;

    [BoxGroup("UI Elements")]
    [HideInInspector]
    public Text discardCountText;

    [BoxGroup("UI Elements")]
    public GameObject CoveredCardToggle;

    [BoxGroup("Info Elements")]
    public uImage countryFlag;

    [BoxGroup("Values")]
    public uNumber placedBetAmt;

    [BoxGroup("Values")]
    public uString placedBetType;

    [BoxGroup("Values")]
    public Toggle autoSitOutNext, autoObserveNext;

    [Header(" - - - X X X - - - - - - X X X - - - ")]
    public MyTurnPanel turnPanel;
    public PlayerCards playerCards;
    public SevenStudCardsPopup sevenStudCardsPopup;

    /// <summary>
    /// Handle of the running countdown coroutine; UpdateCounter and ShowBet stop it before anything
    /// else drives the counter.
    /// </summary>
    [HideInInspector]
    public Coroutine cr;
    Interpolate.Position anim;
    /// <summary>
    /// The own seat and the other seats draw cards from different pools, so every spawn and despawn
    /// of card objects goes through this property.
    /// </summary>
    public string cardsPoolName
    {
        get
        {
            return mySeat ? "playerCards" : "othersCards";
        }
    }

    /// <summary>
    /// Fold state is not stored separately; it is whatever the fold indicator's active flag says,
    /// so SetAsFolded must toggle the indicator first.
    /// </summary>
    public bool isFolded
    {
        get
        {
            return foldIndicator.activeSelf;
        }
    }


    [BoxGroup("Cards")]
    public Transform[] cardHolders;
    private Vector3[] cardsHoldersDefaultLocalPos;
    private Vector3[] cardsHoldersDefaultLocalScale;


    [BoxGroup("Cards")]
    public Transform cardPopupPanel;

    Coroutine crm;

    private List<Interpolate.Position> fitAnims = new List<Interpolate.Position>();

    /// <summary>
    /// One 0/1 flag per card in the first holder, where 1 marks the card as chosen for discard.
    /// </summary>
    public int[] selectedCardsToDiscard = new int[] { };

    /// <summary>
    /// Indices of covered cards, kept so UpdateCoveredCards can re-cover them after the cards are
    /// respawned.
    /// </summary>
    public List<int> coveredCards = new List<int>();

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a single handler per enabled seat, so
    /// re-enabling never stacks duplicate subscriptions.
    /// </summary>
    void OnEnable()
    {
        HidePublicMsg();
        SFS.OnNewPublicMessage += ShowPublicMsg;
    }

    void OnDisable()
    {
        SFS.OnNewPublicMessage -= ShowPublicMsg;
    }

    public void OnCardAreaPointerDown()
    {
        playerCards.FlipCards(false);
    }
    public void OnCardAreaPointerUp()
    {
        playerCards.FlipCards(true);
    }

    public void UpdateInfo(string _username, string _avatar, int _id, double _amount, bool isDealer)
    {
        id = _id;
        SetUsername(_username);
        SetAvatar(_avatar);
        UpdateAmount(_amount);
        dealerIndicator.SetActive(isDealer);
    }


    public void SetID(int _id)
    {
        id = _id;
    }

    public void SetType(bool _isPlayer)
    {
        isPlayer = _isPlayer;
    }

    public void SetUsername(string _username)
    {
        username.Value = _username;
        for (int a = 0; a < usernameTexts.Length; a++)
        {
            if (usernameTexts[a] != null)
                usernameTexts[a].text = _username;
        }
    }




    public void SetAvatar(string _avatar)
    {
        // The image URL is only reassigned when the given avatar differs from the stored avatar
        // field.
        if (!avatar.Equals(_avatar))
        {
            avatarImages.url = GameStatics.BaseURLAvatar + _avatar;
        }
    }

    public void UpdateAmount(double _amount)
    {
        amount.Value = _amount;
        for (int a = 0; a < amountTexts.Length; a++)
        {
            if (amountTexts[a] != null)
            {
                // A negative amount hides the texts but still writes the formatted value into
                // them.
                amountTexts[a].gameObject.SetActive(_amount >= 0);
                amountTexts[a].text = string.Format("{0} {1}", UserStatics.currencySign, FormattedString.FromDouble(amount.Value, true));
            }
        }
    }
    /// <summary>
    /// Activating shows the turn elements and starts a self-repeating countdown; deactivating shows
    /// the wait elements and idles the turn panel if one is set.
    /// </summary>
    public void ShowTurn(bool active, int time = 0, int maxTime = 1)
    {
        SetAStatesElementsActive(active ? onTurnElements : onWaitElements);
        if (active)
        {
            // The turn sound plays only when the reported elapsed time is exactly 1.
            if (time == 1)
            {
                AudioPlayer.PlaySFX(mySeat ? "MyTurn" : "OtherTurn");
            }
            UpdateCounter(maxTime, time, true);
        }
        else
        {
            if (turnPanel != null)
                turnPanel.OnIdle();
        }
    }
    public void ShowAutoControls(bool active)
    {
        SetAStatesElementsActive(onWaitElements);
    }
    public void UpdateCounter(int maxTime, int currentTime, bool autoIncrease = true)
    {
        if (cr != null) StopCoroutine(cr);
        cr = StartCoroutine(Counter_c(maxTime, currentTime, autoIncrease));
    }

    /// <summary>
    /// Animates one second of the countdown and then, if autoIncrease is set, restarts itself with
    /// currentTime + 1. Example: maxTime 20 and currentTime 5 give t = 15 and t1 = 14; the texts
    /// show 15 while the sliders drain from 0.75 to 0.70 over about one second, and then the call
    /// repeats with 6.
    /// </summary>
    public IEnumerator Counter_c(int maxTime, int currentTime, bool autoIncrease)
    {
        float t = Mathf.Clamp(maxTime - currentTime, 0, maxTime);
        float t1 = Mathf.Clamp(maxTime - currentTime - 1, 0, maxTime);

        counter.Value = t;
        for (int a = 0; a < counterTexts.Length; a++)
        {
            counterTexts[a].text = t.ToString();
        }

        // A do-while runs the body at least once, so with t already at 0 the sliders are still set
        // to 0 before the loop exits.
        do
        {
            for (int a = 0; a < counterSliders.Length; a++)
            {
                counterSliders[a].value = t * 1f / maxTime;
            }
            t -= Time.deltaTime;
            yield return null;
        } while (t > t1);
        // Cleared before the restart so the follow-up UpdateCounter does not try to stop the
        // coroutine that is still finishing.
        cr = null;
        if (autoIncrease)
            UpdateCounter(maxTime, currentTime + 1, true);

    }

    /// <summary>
    /// Sets the number to zero but fills the sliders, the opposite of what the countdown ends on.
    /// </summary>
    public void ResetCounter()
    {
        counter.Value = 0;
        for (int a = 0; a < counterTexts.Length; a++)
        {
            counterTexts[a].text = "0";
        }
        for (int a = 0; a < counterSliders.Length; a++)
        {
            counterSliders[a].value = 1;
        }
    }

    /// <summary>
    /// Placing a bet stops the turn countdown. Chips are redrawn only for a positive total;
    /// otherwise any stacks already shown stay as they are.
    /// </summary>
    public void ShowBet(bool active, string type = "", double amt = 0, double totalBet = 0)
    {
        onBetElements.SetActive(active);

        if (cr != null) StopCoroutine(cr);


        if (active)
        {
            placedBetAmt.Value = totalBet;
            placedBetType.Value = type;
            if (placedBetTypeText != null)
            {
                placedBetTypeText.text = type;
            }
            if (totalBet > 0)
                UpdateChipsStack(totalBet);
        }
    }


    /// <summary>
    /// Writes up to three discard counts, one per slot, with -1 shown as "S". The try/catch blocks
    /// let the method go on when discards has fewer than three entries or a slot child is missing.
    /// </summary>
    public void ShowBadugiDiscards(bool active, int[] discards, bool animate = false)
    {
        if (badugiDiscardIndicatorsParent == null)
        {
            return;
        }
        badugiDiscardIndicatorsParent.SetActive(active);
        if (active)
        {

            for (int a = 0; a < 3; a++)
            {
                try
                {
                    this.badugiDiscardCounts[a].Value = discards[a] == -1 ? "S" : discards[a].ToString();
                }
                catch { }

                try
                {
                    badugiDiscardIndicatorsParent.transform.GetChild(a).GetComponent<Text>().text = discards[a] == -1 ? "S" : discards[a].ToString();
                }
                catch { }
            }


            if (animate)
            {
                // Scans from the last slot backward and tweens only the first non-zero one.
                // Example: discards {2, 1, 0} animates slot 1.
                for (int a = 2; a >= 0; a--)
                {
                    try
                    {
                        if (discards[a] != 0)
                        {
                            badugiDiscardIndicatorsParent.transform.GetChild(a).GetComponent<CurveTween>().StartTween();
                            break;
                        }
                    }
                    catch { }
                }
            }
        }
    }

    public void SetAsWinner(bool set, bool won = true)
    {
        winnerIndicator.SetActive(set);
        winnerIndicator.transform.GetChild(0).gameObject.SetActive(won);
        // Child 0 marks a win; child 1 is shown only for a non-winning seat that has not folded.
        winnerIndicator.transform.GetChild(1).gameObject.SetActive(!won && !isFolded);
    }

    public void SetAsFolded(bool set)
    {
        this.foldIndicator.SetActive(set);
        if (set)
        {
            CoverCardsOnFold();
        }
        else
        {
            ClearFoldCoverCards();
        }
    }

    /// <summary>
    /// Flips every card and greys it while the seat counts as folded. When called from
    /// SetAsFolded(true), the indicator is already active, so the cards turn grey.
    /// </summary>
    public void CoverCardsOnFold()
    {
        for (int a = 0; a < playerCards.cards.Count; a++)
        {
            playerCards.cards[a].Flip(true, true);
            playerCards.cards[a].image.color = isFolded ? Color.gray : Color.white;
        }
        CoveredCardToggle.SetActive(true);
    }

    void ClearFoldCoverCards()
    {
        // This loop ends only because each despawn detaches the child from the holder; it clears
        // the second holder's children.
        while (cardHolders[1].childCount > 0)
        {
            OPool.Despawn(cardsPoolName, cardHolders[1].GetChild(0));
        }
        CoveredCardToggle.SetActive(false);
    }

    public void UpdatePlacedBetAmount(double amt)
    {
        placedBetAmt.Value = amt;
    }

    /// <summary>
    /// Rebuilds the stacks from scratch by despawning all chips first, then breaks the amount into
    /// chips greedily from the largest denomination. Example: 1260 gives one 1000 chip (index 12,
    /// stack 3), two 100 chips (index 4, stack 1), one 50 and one 10 (indices 3 and 2, stack 0).
    /// Any fractional remainder below 1 gets no chip.
    /// </summary>
    public void UpdateChipsStack(double newBetAmount)
    {
        double remainingAmount = newBetAmount;
        int at = 0;
        float chipSpacing = 6;
        int currentQty = 0;
        for (int a = 0; a < betChipsStacks.Length; a++)
        {
            while (betChipsStacks[a].childCount > 0)
            {
                OPool.Despawn("chips", betChipsStacks[a].GetChild(0));
            }
        }
        // A zero or negative amount hides the whole chips area, two levels above the first stack,
        // and stops here.
        if (newBetAmount <= 0)
        {
            betChipsStacks[0].parent.parent.gameObject.SetActive(false);
            return;
        }
        else
        {
            betChipsStacks[0].parent.parent.gameObject.SetActive(true);
        }
        for (int a = 0; a < betChipsStacks.Length; a++)
        {
            betChipsStacks[a].gameObject.SetActive(false);
        }
        for (int a = chipsAvailable.Count - 1; a >= 0; a--)
        {
            currentQty = (int)(remainingAmount / chipsAvailable[a]);
            remainingAmount = remainingAmount % chipsAvailable[a];
            if (currentQty > 0)
            {
                at = a / 4;
                betChipsStacks[at].gameObject.SetActive(true);
                for (int b = 0; b < currentQty; b++)
                {
                    // Each new chip goes 6 units above the chips already in its stack, which
                    // builds a vertical pile.
                    OPool.Spawn("chips", "chip" + chipsAvailable[a].ToString(),
                        new Vector3(0, betChipsStacks[at].childCount * chipSpacing, 0),
                        betChipsStacks[at], true).transform.localScale = new Vector3(1, 1, 1);
                }
                if (at >= betChipsStacks.Length)
                {
                    at = 0;
                }
            }
        }
        if (anim != null) anim.Stop();
        // This vector points from the world origin toward the chips area and has a length of 30.
        // It and the zero vector are handed to a 0.2 s position animation of the stacks' parent,
        // and any earlier such animation is stopped first.
        var centre = -Vector3.Normalize(Vector3.zero - betChipsStacks[0].parent.parent.position) * 30f;
        Vector3 seat = Vector3.zero;
        anim = new Interpolate.Position(betChipsStacks[0].parent, centre, seat, 0.2f, true);
    }

    /// <summary>
    /// Moves the stacks toward the pot display over 0.6 s and resets the placed bet. Clearing the
    /// chips is delayed by the same 0.6 s so they stay visible while they move.
    /// </summary>
    public void ChipsStacksToCentre()
    {
        if (placedBetAmt.Value <= 0)
        {
            UpdateChipsStack(0);
            return;
        }
        placedBetAmt.Value = 0;
        for (int a = 0; a < betChipsStacks.Length; a++)
        {
            new Interpolate.Position(
                betChipsStacks[a].parent,
                betChipsStacks[a].parent.position,
                gameTable.totalPotText.transform.parent.position, 0.6f);
            print(betChipsStacks[a].parent.name + " " + betChipsStacks[a].parent.gameObject.activeInHierarchy);
        }
        Delayed.Function(() =>
        {

            UpdateChipsStack(0);
            return;
        }, 0.6f);
    }

    /// <summary>
    /// Only other seats fade. The method changes the alpha of images under the wait elements and of
    /// every Text under the seat, and keeps their RGB values.
    /// </summary>
    public void SetOpacity(float f = 1)
    {
        if (mySeat)
            return;
        ComponentsInChildren<Image> img = new ComponentsInChildren<Image>(onWaitElements.transform);
        for (int a = 0; a < img.comps.Count; a++)
        {
            img.comps[a].color = new Color(img.comps[a].color.r, img.comps[a].color.g, img.comps[a].color.b, f);
        }

        ComponentsInChildren<Text> txt = new ComponentsInChildren<Text>(transform);
        for (int a = 0; a < txt.comps.Count; a++)
        {
            txt.comps[a].color = new Color(txt.comps[a].color.r, txt.comps[a].color.g, txt.comps[a].color.b, f);
        }
    }

    public int cardsCount { get { return cardHolders[0].childCount; } }
    public GameCard AddNewCard(int num)
    {
        // Prefab names are one-based: num 0 spawns "card1".
        GameObject card = OPool.Spawn(cardsPoolName, "card" + (num + 1).ToString(), Vector3.zero, cardHolders[0]).gameObject;
        return card.GetComponent<GameCard>();
    }
    public void ClearOldCards()
    {
        while (cardHolders[0].childCount > 0)
        {
            OPool.Despawn(cardsPoolName, cardHolders[0].GetChild(0));
        }
    }

    /// <summary>
    /// On the first call the holders' local positions and scales are cached, and closing restores
    /// them. Opening moves holder a onto popup child a, sets the title on child 3, fades the image
    /// on child 2 to white over 0.3 s and then spreads the cards.
    /// </summary>
    public void PopupCards(bool open, string title = "")
    {
        if (cardPopupPanel == null)
            return;
        if (cardsHoldersDefaultLocalPos == null)
        {
            cardsHoldersDefaultLocalPos = new Vector3[cardHolders.Length];
            cardsHoldersDefaultLocalScale = new Vector3[cardHolders.Length];
            for (int a = 0; a < cardHolders.Length; a++)
            {
                cardsHoldersDefaultLocalPos[a] = cardHolders[a].localPosition;
                cardsHoldersDefaultLocalScale[a] = cardHolders[a].localScale;
            }
        }
        if (open)
        {
            cardPopupPanel.gameObject.SetActive(true);
            cardPopupPanel.GetChild(3).GetComponent<Text>().text = title;
            for (int a = 0; a < cardHolders.Length; a++)
            {
                cardHolders[a].position = cardPopupPanel.GetChild(a).position;
                cardHolders[a].localScale = cardPopupPanel.GetChild(a).localScale;
            }

            new Interpolate.UIGraphicColor(cardPopupPanel.GetChild(2).GetComponent<Image>(), cardPopupPanel.GetChild(2).GetComponent<Image>().color, Color.white, 0.3f);
            FitCards();
        }
        else
        {
            for (int a = 0; a < cardHolders.Length; a++)
            {
                cardHolders[a].localPosition = cardsHoldersDefaultLocalPos[a];
                cardHolders[a].localScale = cardsHoldersDefaultLocalScale[a];
            }
            cardPopupPanel.gameObject.SetActive(false);
        }
    }

    public void FitCards()
    {
        // Earlier fit animations are stopped first so that two tweens never fight over the same
        // card.
        StopFitCardsAnmimation();
        for (int a = 0; a < cardHolders[0].childCount; a++)
        {
            fitAnims.Add(new Interpolate.Position(
                cardHolders[0].GetChild(a),
                cardHolders[0].GetChild(a).position,
                GetCardsPosition(a, cardHolders[0].childCount), 0.2f));
        }
    }

    public void StopFitCardsAnmimation()
    {
        for (int a = 0; a < fitAnims.Count; a++)
        {
            fitAnims[a].Stop();
        }
        fitAnims.Clear();
    }

    /// <summary>
    /// Splits the x span between the two holders into totalCards + 1 gaps and places card at on gap
    /// at + 1; y and z come from the first holder. Example: at 0 of 4 lands one fifth of the way
    /// across.
    /// </summary>
    public Vector3 GetCardsPosition(int at, int toatalCards)
    {
        return new Vector3(
            cardHolders[0].position.x + ((cardHolders[1].position.x - cardHolders[0].position.x) / (toatalCards + 1) * (at + 1)),
            cardHolders[0].position.y,
            cardHolders[0].position.z);
    }

    public Vector3 GetCardsPosition(int at, GameStatics.GameType game, int alternate = 0)
    {
        switch (game)
        {
            case GameStatics.GameType.Texas:
                if (mySeat)
                {
                    // The own seat reuses the six-slot layout, offset by 2, so two cards land at
                    // 3/7 and 4/7 of the span, around the middle.
                    return GetCardsPosition(at + 2, 6);
                }
                else
                {
                    // Other seats take fixed anchors: child 0 for Texas, 1 for Badugi, and 2 or 3
                    // for SevenStud depending on alternate.
                    return cardsPoseRef.GetChild(0).GetChild(at).position;
                }
            case GameStatics.GameType.Badugi:
                if (mySeat)
                {
                    return GetCardsPosition(at, 4);
                }
                else
                {
                    return cardsPoseRef.GetChild(1).GetChild(at).position;
                }
            case GameStatics.GameType.SevenStud:
                if (mySeat)
                {
                    return GetCardsPosition(at, 7);
                }
                else
                {
                    return alternate == 0 ? cardsPoseRef.GetChild(2).GetChild(at).position : cardsPoseRef.GetChild(3).GetChild(at).position;
                }
        }
        // Game types without a case here get the zero vector.
        return Vector3.zero;
    }

    public void ShowDiscardTurnStatus(bool active, int maxTime = 0, int time = 0)
    {

        SetAStatesElementsActive(active ? onDiscardElements : onWaitElements);
        if (active)
        {
            // With autoIncrease off, the counter animates only one second and then stops.
            UpdateCounter(maxTime, time, false);
        }
    }
    public void Show7StudDiscardTurn(bool active, int maxTime = 0, int time = 0, string msg = "")
    {
        PopupCards(active, msg);
        SetAStatesElementsActive(active ? on7StudDiscardElements : onWaitElements);
        if (active)
        {
            UpdateCounter(maxTime, time, true);
        }
    }
    public void ShowSelectFaceUpCardTurn(bool active, int maxTime = 0, int time = 0)
    {
        PopupCards(active, "SELECT FACE UP CARD");
        SetAStatesElementsActive(active ? onSelectFaceUpElements : onWaitElements);
        if (active)
        {
            UpdateCounter(maxTime, time, true);
        }
    }

    /// <summary>
    /// The flag array is rebuilt on reset or when it is empty. An in-range toggle index flips its
    /// flag through 1 - x. Cards beyond the array's length show as unselected.
    /// </summary>
    public void UpdateCardsSelection(bool reset = false, int toggleCardIndex = -1)
    {
        if (reset || selectedCardsToDiscard.Length == 0)
        {
            selectedCardsToDiscard = new int[cardHolders[0].childCount];
        }
        if (toggleCardIndex < cardHolders[0].childCount && toggleCardIndex > -1)
        {
            selectedCardsToDiscard[toggleCardIndex] = 1 - selectedCardsToDiscard[toggleCardIndex];
        }

        for (int a = 0; a < cardHolders[0].childCount; a++)
        {
            bool selected = false;
            if (a < selectedCardsToDiscard.Length)
            {
                selected = selectedCardsToDiscard[a] == 1;
            }
            cardHolders[0].GetChild(a).GetComponent<GameCard>().SelectToDiscard(selected, !reset);
        }
    }

    /// <summary>
    /// The index is recorded even when no card exists yet, so UpdateCoveredCards can cover it
    /// later.
    /// </summary>
    public void CoverCard(int i)
    {
        if (!this.coveredCards.Contains(i))
        {
            this.coveredCards.Add(i);
        }
        if (cardHolders[0].childCount > i)
            cardHolders[0].GetChild(i).GetComponent<GameCard>().Cover(true, false);
    }

    public void UncoverCard(int i)
    {
        if (coveredCards.Contains(i))
        {
            coveredCards.Remove(i);
        }
        cardHolders[0].GetChild(i).GetComponent<GameCard>().Cover(false);
    }

    /// <summary>
    /// Reset only forgets the indices and does not uncover the cards; otherwise every recorded
    /// index is applied again.
    /// </summary>
    public void UpdateCoveredCards(bool reset = false)
    {
        if (reset)
        {
            coveredCards.Clear();
        }
        else
        {
            for (int a = 0; a < coveredCards.Count; a++)
            {
                CoverCard(coveredCards[a]);
            }
        }
    }

    /// <summary>
    /// Showing activates the show/muck elements as the only state group; hiding turns off just that
    /// group and leaves the other groups untouched.
    /// </summary>
    public void ShowShowMuckOptions(bool set = true)
    {
        if (set)
        {
            SetAStatesElementsActive(showMuckElements);
        }
        else
        {
            showMuckElements.SetActive(false);
        }
    }


    /// <summary>
    /// Activates the given group and deactivates every other state group it knows; the optional
    /// groups are skipped when unset. Bet and last-bet elements are not part of this set.
    /// </summary>
    private void SetAStatesElementsActive(GameObject activeState)
    {
        onWaitElements.SetActive(onWaitElements == activeState);
        onTurnElements.SetActive(onTurnElements == activeState);
        if (showMuckElements != null)
            showMuckElements.SetActive(showMuckElements == activeState);
        if (onDiscardElements != null)
            onDiscardElements.SetActive(onDiscardElements == activeState);
        if (on7StudDiscardElements != null)
            on7StudDiscardElements.SetActive(on7StudDiscardElements == activeState);
        if (onSelectFaceUpElements != null)
            onSelectFaceUpElements.SetActive(onSelectFaceUpElements == activeState);
    }

    public void ShowPublicMsg(string sender, string msg)
    {
    }

    /// <summary>
    /// Shows the message with a chat sound and hides the bubble, two parents above the text, after
    /// 3 seconds.
    /// </summary>
    IEnumerator PublicMsg_c(string msg)
    {
        AudioPlayer.PlaySFX("ChatMsg");
        roomMsgText.text = msg;
        roomMsgText.transform.parent.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        HidePublicMsg();

    }

    public void HidePublicMsg()
    {
        roomMsgText.transform.parent.parent.gameObject.SetActive(false);
    }

    public void OpenProfile()
    {
        PlayerProfilePanel.ShowStatic(username.Value, 0);
    }
}
