/*
 * Drives one seat's betting buttons and pre-select switches from the shared KoreanTurnData
 * singleton. OnActivate hooks turn-player changes, every button click and every switch's
 * SwitchedOn, then calls UpdateButtons. UpdateButtons copies the turn amounts, enables each button
 * from its allowed flag, and chooses which of all-in, full raise or half raise is visible. A
 * click, or a switch that is on while this seat holds the turn, calls PlaceBet, which sends the
 * bet to the server, clears hasTurn and turns every switch off. A switch turned on early is
 * therefore a pre-selection that CheckAnyToggleOn fires when the turn arrives.
 */
using UnityEngine;

namespace Poker
{
   public class KoreanTurnViewSeatButtons : SeatComponent
   {
      /// <summary>
      /// True while the turn player matches this seat's username; PlaceBet clears it. Switch
      /// handlers check it, button click handlers do not.
      /// </summary>
      public uBool hasTurn;

      public UIButton foldBtn;
      public UISwitch foldSw;
      public UIButton checkBtn;
      public UISwitch checkSw;

      public uNumber anteAmt;
      public UIButton anteBtn;
      public UISwitch anteSw;

      public uNumber doubleAmt;
      public UIButton doubleBtn;
      public UISwitch doubleSw;

      public uNumber betAmt;
      public UIButton betBtn;
      public UISwitch betSw;

      public uNumber callAmt;
      public UIButton callBtn;
      public UISwitch callSw;


      public uNumber halfRaiseAmt;
      public UIButton halfRaiseBtn;
      public UISwitch halfRaiseSw;


      public uNumber fullRaiseAmt;
      public UIButton fullRaiseBtn;
      public UISwitch fullRaiseSw;

      public uNumber allInAmt;
      public UIButton allInBtn;
      public UISwitch allInSw;

      /// <summary>
      /// Holds the turn timer's elapsed value at the moment of the last bet; -1 until a bet is
      /// placed.
      /// </summary>
      private double lastElapsedTime = -1;

      public override GameStatics.GameType gameType => GameStatics.GameType.Undefined;

      public override void OnActivate()
      {
         // Without turn data, activation is handed to RecallOnActivate and returns before any
         // handler is attached.
         if(KoreanTurnData.instance == null)
         {
            RecallOnActivate();
            return;
         }

         if(KoreanTurnData.instance != null)
            KoreanTurnData.instance.turnPlayer.ValueChanged += OnTurnPlayerChanged;

         // Unity's object truthiness skips buttons and switches left unassigned, so any subset of
         // them may be wired.
         if(foldBtn)
            foldBtn.Clicked += OnFoldBtnClick;
         if(checkBtn)
            checkBtn.Clicked += OnCheckBtnClick;
         if(anteBtn)
            anteBtn.Clicked += OnAnteBtnClick;
         if(doubleBtn)
            doubleBtn.Clicked += OnDoubleBtnClick;
         if(betBtn)
            betBtn.Clicked += OnBetBtnClick;
         if (callBtn)
            callBtn.Clicked += OnCallBtnClick;
         if(halfRaiseBtn)
            halfRaiseBtn.Clicked += OnHalfRaiseBtnClick;
         if (fullRaiseBtn)
            fullRaiseBtn.Clicked += OnFullRaiseBtnClick;
         if (allInBtn)
            allInBtn.Clicked += OnAllInBtnClick;

         if(foldSw)
            foldSw.SwitchedOn += FoldSwOn;
         if(checkSw)
            checkSw.SwitchedOn += CheckSwOn;
         if(anteSw)
            anteSw.SwitchedOn += AnteSwOn;
         if(doubleSw)
            doubleSw.SwitchedOn += DoubleSwOn;
         if(betSw)
            betSw.SwitchedOn += BetSwOn;
         if (callSw)
            callSw.SwitchedOn += CallSwOn;
         if (halfRaiseSw)
            halfRaiseSw.SwitchedOn += halfRaiseSwOn;
         if (fullRaiseSw)
            fullRaiseSw.SwitchedOn += FullRaiseSwOn;
         if(allInSw)
            allInSw.SwitchedOn += AllInSwOn;
         
         // Syncs immediately so the buttons reflect the current turn without waiting for the next
         // turn-player change.
         UpdateButtons();
      }

      /// <summary>
      /// Removes exactly the handlers OnActivate added, so no click or turn change reaches this
      /// component after deactivation.
      /// </summary>
      public override void OnDeactivate()
      {
         if(KoreanTurnData.instance != null)
            KoreanTurnData.instance.turnPlayer.ValueChanged -= OnTurnPlayerChanged;

         if(foldBtn)
            foldBtn.Clicked -= OnFoldBtnClick;
         if(checkBtn)
            checkBtn.Clicked -= OnCheckBtnClick;
         if(anteBtn)
            anteBtn.Clicked -= OnAnteBtnClick;
         if(doubleBtn)
            doubleBtn.Clicked -= OnDoubleBtnClick;
         if(betBtn)
            betBtn.Clicked -= OnBetBtnClick;
         if(callBtn)
            callBtn.Clicked -= OnCallBtnClick;
         if (halfRaiseBtn)
            halfRaiseBtn.Clicked -= OnHalfRaiseBtnClick;
         if (fullRaiseBtn)
            fullRaiseBtn.Clicked -= OnFullRaiseBtnClick;
         if (allInBtn)
            allInBtn.Clicked -= OnAllInBtnClick;
         
         if(foldSw)
            foldSw.SwitchedOn -= FoldSwOn;
         if(checkSw)
            checkSw.SwitchedOn -= CheckSwOn;
         if(anteSw)
            anteSw.SwitchedOn -= AnteSwOn;
         if(doubleSw)
            doubleSw.SwitchedOn -= DoubleSwOn;
         if(betSw)
            betSw.SwitchedOn -= BetSwOn;
         if(callSw)
            callSw.SwitchedOn -= CallSwOn;
         if (halfRaiseSw)
            halfRaiseSw.SwitchedOn -= halfRaiseSwOn;
         if (fullRaiseSw)
            fullRaiseSw.SwitchedOn -= FullRaiseSwOn;
         if (allInSw)
            allInSw.SwitchedOn -= AllInSwOn;
      }

      protected void OnTurnPlayerChanged()
      {
         UpdateButtons();
      }

      /// <summary>
      /// Reads KoreanTurnData.instance without a null check; it is reached only from OnActivate
      /// after its check or from that instance's own event.
      /// </summary>
      private void UpdateButtons()
      {
         KoreanTurnData turnData = KoreanTurnData.instance;
         hasTurn.Value = CompareUsername(KoreanTurnData.instance.turnPlayer.Value);

         // Amounts are copied only on this seat's turn; off-turn, the displayed amounts keep their
         // previous values.
         if(hasTurn.Value)
         {
            anteAmt.Value = turnData.anteAmt.Value;
            betAmt.Value = turnData.betAmt.Value;
            doubleAmt.Value = turnData.doubleAmt.Value;
            callAmt.Value = turnData.callAmt.Value;
            halfRaiseAmt.Value = turnData.halfRaiseAmt.Value;
            fullRaiseAmt.Value = turnData.fullRaiseAmt.Value;
            // The all-in amount takes the turn data's bet amount, not the call amount.
            allInAmt.Value = turnData.betAmt.Value;
         }

         // Interactability must be set before CheckAnyToggleOn runs, because each switch handler
         // tests its button's interactable flag.
         if(foldBtn != null) foldBtn.interactable = hasTurn.Value && turnData.foldAllowed.Value;
         if(checkBtn != null) checkBtn.interactable = hasTurn.Value && turnData.checkAllowed.Value;
         if(anteBtn != null) anteBtn.interactable = hasTurn.Value && turnData.anteAllowed.Value;
         if(doubleBtn != null) doubleBtn.interactable = hasTurn.Value && turnData.doubleAllowed.Value;
         if(betBtn != null) betBtn.interactable = hasTurn.Value && turnData.betAllowed.Value;
         if(callBtn != null) callBtn.interactable = hasTurn.Value && turnData.callAllowed.Value;
         if (halfRaiseBtn != null) halfRaiseBtn.interactable = hasTurn.Value && turnData.halfRaiseAllowed.Value;
         if (fullRaiseBtn != null) fullRaiseBtn.interactable = hasTurn.Value && turnData.fullRaiseAllowed.Value;
         if (allInBtn != null) allInBtn.interactable = hasTurn.Value && turnData.bankruptcyCall.Value;

         // A pre-selected switch can place a bet here, and PlaceBet clears hasTurn, so the
         // visibility block below then takes its off-turn branch.
         if (hasTurn.Value) CheckAnyToggleOn();

         // On this seat's turn exactly one of the three is shown: all-in when bankruptcyCall is
         // set, else full raise when allowed, else half raise. Example: bankruptcyCall false and
         // fullRaiseAllowed false shows only half raise.
         if (hasTurn.Value)
         {
            if (allInBtn != null) allInBtn.gameObject.SetActive(false);
            if (halfRaiseBtn != null) halfRaiseBtn.gameObject.SetActive(false);
            if (fullRaiseBtn != null) fullRaiseBtn.gameObject.SetActive(false);

            if (turnData.bankruptcyCall.Value)
            {
               if (allInBtn != null) allInBtn.gameObject.SetActive(true);
            }
            else
            {
               if (turnData.fullRaiseAllowed.Value)
               {
                  if (fullRaiseBtn != null) fullRaiseBtn.gameObject.SetActive(true);
               }
               else
               {
                  if (halfRaiseBtn != null) halfRaiseBtn.gameObject.SetActive(true);
               }
            }
         }
         else
         {
            // Off-turn, half raise is the visible one, and it is not interactable because hasTurn
            // is false.
            if (allInBtn != null) allInBtn.gameObject.SetActive(false);
            if (halfRaiseBtn != null) halfRaiseBtn.gameObject.SetActive(true);
            if (fullRaiseBtn != null) fullRaiseBtn.gameObject.SetActive(false);
         }

         // The bet button is hidden in every case, while betSw and betAmt are still handled.
         if (betBtn != null) betBtn.gameObject.SetActive(false);
      }

      private void OnFoldBtnClick()
      {
         PlaceBet("fold", 0);
      }

      private void OnCheckBtnClick()
      {
         PlaceBet("check", 0);
      }

      private void OnAnteBtnClick()
      {
         PlaceBet("ante", anteAmt.Value);
      }

      private void OnDoubleBtnClick()
      {
         PlaceBet("double", doubleAmt.Value);
      }

      private void OnBetBtnClick()
      {
         PlaceBet("bet", betAmt.Value);
      }

      private void OnCallBtnClick()
      {
         PlaceBet("call", callAmt.Value);
      }

      private void OnHalfRaiseBtnClick()
      {
         PlaceBet("half", halfRaiseAmt.Value);
      }

      private void OnFullRaiseBtnClick()
      {
         PlaceBet("full", fullRaiseAmt.Value);
      }

      /// <summary>
      /// All-in sends a call for callAmt; PlaceBet marks it all-in through bankruptcyCall.
      /// </summary>
      private void OnAllInBtnClick()
      {
         PlaceBet("call", callAmt.Value);
      }

      /// <summary>
      /// Sends one bet to the server for this seat. On the first bet of a round every type except
      /// check and fold goes out as "bet", and originalBetType keeps the chosen label. allIn starts
      /// from bankruptcyCall; a first-bet half or full choice also sets it when allInAllowed is
      /// set. Example: first bet, "half", allInAllowed true sends ("bet", halfRaiseAmt, true,
      /// "half").
      /// </summary>
      public void PlaceBet(string betType, double betAmt)
      {
         string originalBetType = betType;
         bool allIn = KoreanTurnData.instance.bankruptcyCall.Value;
         if (KoreanTurnData.instance.isFirstBet.Value)
         { 
            if (!betType.Equals("check") && !betType.Equals("fold")) betType = "bet";
            if (originalBetType.ToUpper().Contains("HALF") || originalBetType.ToUpper().Contains("FULL"))
            {
               if (KoreanTurnData.instance.allInAllowed.Value)
               {
                  allIn = true;
               }
            }
         }

         Debug.LogFormat("PlaceBet({0}, {1})", betType, betAmt);

         Table.instance.serverConnection.SendMessageToServer("PlaceBet", Table.instance.roomName, SFSHandlers.PlaceBetData.GetOutObject(betType, betAmt, allIn, originalBetType));

         this.lastElapsedTime = KoreanTurnData.instance.turnTimeElapsed.Value;
         // After this, switch handlers ignore input until UpdateButtons sets hasTurn again.
         hasTurn.Value = false;

         // Clears the switches so a pre-selection is not carried into the next turn.
         ResetSwitches();
      }

      /// <summary>
      /// Fires at most one pre-selected switch, in the order fold, ante, double, call, check, half,
      /// full, all-in, bet, and only when all nine switches are assigned. A selected action whose
      /// button is not interactable this turn is dropped, and every switch is reset either way.
      /// </summary>
      private void CheckAnyToggleOn()
      {
         print("Checking Toggle");
         if (foldSw && checkSw && betSw && doubleSw && anteSw && callSw && halfRaiseSw && fullRaiseSw && allInSw)
         {
            if (foldSw.isOn)
               FoldSwOn();
            else if (anteSw.isOn)
               AnteSwOn();
            else if (doubleSw.isOn)
               DoubleSwOn();
            else if (callSw.isOn)
               CallSwOn();
            else if (checkSw.isOn)
               CheckSwOn();
            else if (halfRaiseSw.isOn)
               halfRaiseSwOn();
            else if (fullRaiseSw.isOn)
               FullRaiseSwOn();
            else if (allInSw.isOn)
               AllInSwOn();
            else if (betSw.isOn)
               BetSwOn();
         }

         ResetSwitches();
      }

      private void ResetSwitches()
      {
         // With any switch unassigned, nothing is reset.
         if (foldSw && checkSw && betSw && doubleSw && anteSw && callSw && halfRaiseSw && fullRaiseSw && allInSw)
         {
            foldSw.Set(false);
            anteSw.Set(false);
            doubleSw.Set(false);
            callSw.Set(false);
            checkSw.Set(false);
            halfRaiseSw.Set(false);
            fullRaiseSw.Set(false);
            allInSw.Set(false);
            betSw.Set(false);
         }
      }

      /// <summary>
      /// Each switch handler repeats its button's action but acts only while this seat holds the
      /// turn and the button is interactable. A switch turned on before the turn does nothing here
      /// and waits for CheckAnyToggleOn.
      /// </summary>
      private void AllInSwOn()
      {
         if (hasTurn.Value && allInBtn.interactable)
            PlaceBet("call", callAmt.Value);
      }

      private void FullRaiseSwOn()
      {
         if (hasTurn.Value && fullRaiseBtn.interactable)
            PlaceBet("full", fullRaiseAmt.Value);
      }

      private void halfRaiseSwOn()
      {
         if (hasTurn.Value && halfRaiseBtn.interactable)
            PlaceBet("half", halfRaiseAmt.Value);
      }

      private void CallSwOn()
      {
         if (hasTurn.Value && callBtn.interactable)
            PlaceBet("call", callAmt.Value);
      }

      private void BetSwOn()
      {
         if (hasTurn.Value && betBtn.interactable)
            PlaceBet("bet", betAmt.Value);
      }

      private void DoubleSwOn()
      {
         if (hasTurn.Value && doubleBtn.interactable)
            PlaceBet("double", doubleAmt.Value);
      }

      private void AnteSwOn()
      {
         if (hasTurn.Value && anteBtn.interactable)
            PlaceBet("ante", anteAmt.Value);
      }

      private void CheckSwOn()
      {
         if (hasTurn.Value && checkBtn.interactable)
            PlaceBet("check", 0);
      }

      private void FoldSwOn()
      {
         if (hasTurn.Value && foldBtn.interactable)
            PlaceBet("fold", 0);
      }
   }
}
