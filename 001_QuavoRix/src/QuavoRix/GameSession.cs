/*
 * Tracks one lottery-style game room on the client by dispatching each server command to a handler
 * that updates bound values, the betting panel, the ball machine animations and the last-result
 * panel, and raises the session's events. RoomInfo seeds the table name, money type, deposit,
 * stage numbers, session and betting end times, and the full list of bet options with their payout
 * rates. Later messages change these: NewGameStart moves the stage and times forward,
 * BettingAllowed opens or closes betting, and WinningBallsInfo shows the drawn balls.
 * sessionEndTime is shared state: bettingEndTime is derived from it, and every call that sets it
 * restarts a coroutine that starts the machine shuffle shortly before the session ends.
 */
using System;
using System.Diagnostics;

#pragma warning disable 1634

namespace QuavoRix
{
    public partial class GameSession : ServerRoomInstance
    {
        public uString tableName;
        public uString stageId;
        /// <summary>
        /// Parses stageId's text, so "42" gives 42, while an empty, null or non-numeric value is
        /// caught and gives -1 rather than throwing.
        /// </summary>
        public int stageNumber
        {
            get
            {
                try
                {
                    return int.Parse(stageId.Value);
                }
                catch
                {
                    return -1;
                }
            }
        }

        public uDateTime sessionEndTime;
        public uDateTime bettingEndTime;

        public uBool isCashGame;
        public uNumber depositAmt;

        /// <summary>
        /// Each handler checks these delegates for null before invoking them, so raising an event
        /// with no subscribers is harmless.
        /// </summary>
        public Action BettingStarted;
        public Action BettingEnded;
        public Action SessionEnded;
        public Action MyBetsUpdated;
        public Action ResultDeclared;

        public MachineAnimationsController machineAnims;
        public BettingPanel bettingPanel;
        public StageResultPanel lastStageResult;
        public NicknamesCollection nicknamesCollection;

        public enum OfflineFeaturesAvailibility
        {
            NotAvailable,
            Available,
            IfPrinterConnected,
            IfStoreVersion
        }

        public OfflineFeaturesAvailibility offlineFeaturesAvailibility;
        public uBool offlineFeaturesAvailibe;

        /// <summary>
        /// Turns the configured availability mode into the bound flag. In IfPrinterConnected mode
        /// the flag starts false and becomes the result of PrinterAPI.Connect() one second later.
        /// IfStoreVersion gives false here, as NotAvailable does.
        /// </summary>
        private void Awake()
        {
            switch (offlineFeaturesAvailibility)
            {
                case OfflineFeaturesAvailibility.NotAvailable:
                    offlineFeaturesAvailibe.Value = false;
                    break;
                case OfflineFeaturesAvailibility.Available:
                    offlineFeaturesAvailibe.Value = true;
                    break;
                case OfflineFeaturesAvailibility.IfPrinterConnected:
                    offlineFeaturesAvailibe.Value = false;
                    new Delayed.Action(()=>{
                        offlineFeaturesAvailibe.Value = PrinterAPI.Connect();
                    }, 1f);
                    break;
                case OfflineFeaturesAvailibility.IfStoreVersion:
                    offlineFeaturesAvailibe.Value = false;
                    break;
            }
        }

        public override void OnJoin()
        {
        }

        /// <summary>
        /// Commands not listed here, together with PlayerBets and PlaceBet, are received and
        /// dropped without reading their payload.
        /// </summary>
        public override void OnMessageFromServer(string cmd, Sfs2X.Entities.Data.SFSObject dataObj)
        {
            switch (cmd)
            {
                case "RoomInfo":
                    OnRoomInfo(new RoomInfoExtData(dataObj));
                    break;
                case "NewGameStart":
                    OnNewGameStart(new NewGameStartExtData(dataObj));
                    break;
                case "PrevSessData":
                    OnPrevSessionData(new PrevSessDataExtData(dataObj));
                    break;
                case "WinningBallsInfo":
                    OnWinningBalls(new WinningBallsInfoExtData(dataObj));
                    break;
                case "PlayerBets":
                    break;
                case "PlaceBet":
                    break;
                case "WinnerInfo":
                    // The winner payload is not parsed; the only effect is raising ResultDeclared.
                    if (ResultDeclared != null) ResultDeclared();
                    break;
                case "BettingAllowed":
                    OnBettingAllowed(new BettingAllowedExtData(dataObj));
                    break;
                case "RoomDestroyed":
                    RoomDestroyedExtData roomDestroyedExtData = new RoomDestroyedExtData(dataObj);

                    // The destroy notice can name another room, so only a match on this session's
                    // roomName reacts. The closing popup appears after a 15-second delay, and its
                    // exit button calls ConfirmLeave.
                    if (roomDestroyedExtData.roomName.Equals(roomName))
                    {
                        new Delayed.Action(delegate
                        {
                            Popup.Show(Localization.GetString("game_closed", "Game Closed"), Localization.GetString("game_closed_msg", "This game has been closed, Thanks for playing."), Localization.CommonStrings.exit, ConfirmLeave);
                        }, 15f);
                    }
                    break;
                case "RoomJoinFailure":
                    RoomJoinFailureExtData roomJoinFailureExtData = new RoomJoinFailureExtData(dataObj);

                    if (roomJoinFailureExtData.roomName.Equals(roomName))
                    {
                        // The server's message text is used as the localization key for the shown
                        // error.
                        NotifyAndLeave(Localization.CommonStrings.errorTitle, Localization.GetString(roomJoinFailureExtData.message));
                    }
                    break;
                case "DepositAmtUpdate":
                    DepositAmtUpdateExtData depositAmtUpdateExtData = new DepositAmtUpdateExtData(dataObj);
                    depositAmt.Value = depositAmtUpdateExtData.depositAmt;
                    break;
            }
        }

        /// <summary>
        /// Statements run in a fixed order: SetSessionEndTime must come before the betting end
        /// time, which is computed from sessionEndTime. For example, a preclosure of 30 seconds
        /// ends betting 30 seconds before the session end.
        /// </summary>
        void OnRoomInfo(RoomInfoExtData data)
        {
            tableName.Value = data.roomDisplayName;

            isCashGame.Value = GameStatics.MoneyType.IsCashType(data.moneyType);

            depositAmt.Value = data.depositAmt;

            // The previous stage is taken as one less than the current numbers. With stageNo 42
            // and linkStageNo 0 the last result shows "41" and the current stage is "42". With
            // linkStageNo 108 the link numbers win, giving "107" and "108".
            SetStageId(data.stageNo, data.linkStageNo, data.stageNo - 1, data.linkStageNo - 1);

            SetSessionEndTime(data.sessionEndTime);

            bettingEndTime.Value = sessionEndTime.Value.Subtract(TimeSpan.FromSeconds(data.bettingPreclosureSeconds));

            // Builds 23 normal-ball options, single and combined. Paired sides such as Odd and
            // Even share one rate, and an option is marked blocked when its rate is 0.
            var BetListItems = new System.Collections.Generic.List<BetListItemData>();
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.None, payoutMultiplier = data.eoRate, isBlocked = (data.eoRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.None, payoutMultiplier = data.eoRate, isBlocked = (data.eoRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Low, betType2 = BetType.None, payoutMultiplier = data.hlRate, isBlocked = (data.hlRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.High, betType2 = BetType.None, payoutMultiplier = data.hlRate, isBlocked = (data.hlRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Low, payoutMultiplier = data.oloRate, isBlocked = (data.oloRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.High, payoutMultiplier = data.ohRate, isBlocked = (data.ohRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Low, payoutMultiplier = data.eloRate, isBlocked = (data.eloRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.High, payoutMultiplier = data.ehRate, isBlocked = (data.ehRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.RangeA, betType2 = BetType.None, payoutMultiplier = data.aRate, isBlocked = (data.aRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.RangeB, betType2 = BetType.None, payoutMultiplier = data.bRate, isBlocked = (data.bRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.RangeC, betType2 = BetType.None, payoutMultiplier = data.cRate, isBlocked = (data.cRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.RangeD, betType2 = BetType.None, payoutMultiplier = data.dRate, isBlocked = (data.dRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.RangeE, betType2 = BetType.None, payoutMultiplier = data.eRate, isBlocked = (data.eRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.RangeF, betType2 = BetType.None, payoutMultiplier = data.fRate, isBlocked = (data.fRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Large, betType2 = BetType.None, payoutMultiplier = data.lRate, isBlocked = (data.lRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Medium, betType2 = BetType.None, payoutMultiplier = data.mRate, isBlocked = (data.mRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Small, betType2 = BetType.None, payoutMultiplier = data.sRate, isBlocked = (data.sRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Large, payoutMultiplier = data.olaRate, isBlocked = (data.olaRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Medium, payoutMultiplier = data.omRate, isBlocked = (data.omRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Small, payoutMultiplier = data.osRate, isBlocked = (data.osRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Large, payoutMultiplier = data.elaRate, isBlocked = (data.elaRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Medium, payoutMultiplier = data.emRate, isBlocked = (data.emRate == 0 ? true : false) });
            BetListItems.Add(new BetListItemData() { betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Small, payoutMultiplier = data.esRate, isBlocked = (data.esRate == 0 ? true : false) });

            // The quavorix gets only single-property options; there are no combined ones as on
            // the normal balls.
            var BetListItemsPow = new System.Collections.Generic.List<BetListItemData>();
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.Odd, betType2 = BetType.None, payoutMultiplier = data.eoPowRate, isBlocked = (data.eoPowRate == 0 ? true : false) });
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.Even, betType2 = BetType.None, payoutMultiplier = data.eoPowRate, isBlocked = (data.eoPowRate == 0 ? true : false) });
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.Low, betType2 = BetType.None, payoutMultiplier = data.hlPowRate, isBlocked = (data.hlPowRate == 0 ? true : false) });
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.High, betType2 = BetType.None, payoutMultiplier = data.hlPowRate, isBlocked = (data.hlPowRate == 0 ? true : false) });
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.RangeA, betType2 = BetType.None, payoutMultiplier = data.aPowRate, isBlocked = (data.aPowRate == 0 ? true : false) });
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.RangeB, betType2 = BetType.None, payoutMultiplier = data.bPowRate, isBlocked = (data.bPowRate == 0 ? true : false) });
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.RangeC, betType2 = BetType.None, payoutMultiplier = data.cPowRate, isBlocked = (data.cPowRate == 0 ? true : false) });
            BetListItemsPow.Add(new BetListItemData() { betBall = BallType.Power, betType1 = BetType.RangeD, betType2 = BetType.None, payoutMultiplier = data.dPowRate, isBlocked = (data.dPowRate == 0 ? true : false) });

            // Hands both option arrays, the betting deadline, the unit bet amount and the maximum
            // unit multiplier to the panel in one call.
            bettingPanel.Initialize(BetListItems.ToArray(), BetListItemsPow.ToArray(), bettingEndTime.Value, data.unitBetAmt, data.maxUnitBetMul);

            // Sets the flag directly without raising BettingStarted or BettingEnded. A following
            // BettingAllowed message that carries the same value is then ignored by
            // OnBettingAllowed.
            bettingPanel.bettingAllowed.Value = data.betAllowed;
        }

        /// <summary>
        /// Acts only when the allowed state actually changes. The early return keeps repeated
        /// messages from raising BettingStarted or BettingEnded twice.
        /// </summary>
        void OnBettingAllowed(BettingAllowedExtData bettingAllowedExtData)
        {
            if (bettingAllowedExtData.betAllowed == bettingPanel.bettingAllowed.Value) return;

            bettingPanel.bettingAllowed.Value = bettingAllowedExtData.betAllowed;

            if (bettingAllowedExtData.betAllowed)
            {
                // An exception thrown by a BettingStarted subscriber is logged with its stack
                // trace instead of escaping this message handler.
                try
                {
                    if (BettingStarted != null) BettingStarted();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.Message + new StackTrace(e));
                }
            }
            else
            {
                if (BettingEnded != null) BettingEnded();

                // Once betting closes, every nickname entry in the nicknames collection loses its
                // preferred flag.
                nicknamesCollection.ResetNicknames();
            }

        }

        /// <summary>
        /// Passing -1 for both last-stage numbers makes SetStageId copy the current stageId into
        /// the last-result panel before overwriting it with the new stage.
        /// </summary>
        void OnNewGameStart(NewGameStartExtData data)
        {
            SetStageId(data.stageNo, data.linkStageNo, -1, -1);

            SetSessionEndTime(data.sessionEndTime);

            bettingEndTime.Value = sessionEndTime.Value.Subtract(TimeSpan.FromSeconds(data.bettingPreclosureSeconds));
        }

        /// <summary>
        /// Lets only the first PrevSessData message be applied. Nothing in this class sets the flag
        /// back, so later messages of this kind do nothing.
        /// </summary>
        bool fTempPrevSessNeedsProcessing = true;
        void OnPrevSessionData(PrevSessDataExtData data)
        {
            if (fTempPrevSessNeedsProcessing)
            {
                System.Collections.Generic.List<int> winNums = new System.Collections.Generic.List<int>();
                // The array keeps the normal balls in their received order, with the power ball
                // appended as the last element.
                winNums.AddRange(data.winBalls);
                // The quavorix goes last, so the array is the normal balls followed by the power
                // ball.
                winNums.Add(data.winPowBall);

                // The previous result is passed with false here, while live results in
                // OnWinningBalls pass true.
                machineAnims.SetNewNumbers(winNums.ToArray(), false);

                lastStageResult.SetNormalBalls(data.winBalls);
                lastStageResult.SetQuavoRix(data.winPowBall);

                fTempPrevSessNeedsProcessing = false;
            }
        }

        /// <summary>
        /// Builds the same layout of normal balls plus a trailing power ball, updates the
        /// animations and the result panel, and only then raises SessionEnded.
        /// </summary>
        void OnWinningBalls(WinningBallsInfoExtData data)
        {
            System.Collections.Generic.List<int> winNums = new System.Collections.Generic.List<int>();
            winNums.AddRange(data.winBalls);
            winNums.Add(data.winPowBall);

            machineAnims.SetNewNumbers(winNums.ToArray(), true);

            lastStageResult.SetNormalBalls(data.winBalls);
            lastStageResult.SetQuavoRix(data.winPowBall);

            if (SessionEnded != null) SessionEnded();
        }

        /// <summary>
        /// For the last stage, a positive link number wins, then any non-negative stage number, so
        /// stage 0 is accepted. Otherwise the current stageId is copied over, which must happen
        /// before stageId is replaced below. For the current stage, a positive link number wins
        /// over the plain stage number.
        /// </summary>
        void SetStageId(int currentStageNo, int currentLinkStageNo, int lastStageNo = -1, int lastLinkStageNo = -1)
        {
            if (lastLinkStageNo > 0)
            {
                lastStageResult.stageId.Value = lastLinkStageNo.ToString();
            }
            else if (lastStageNo >= 0)
            {
                lastStageResult.stageId.Value = lastStageNo.ToString();
            }
            else
            {
                lastStageResult.stageId.Value = stageId.Value;
            }

            if (currentLinkStageNo > 0)
            {
                stageId.Value = currentLinkStageNo.ToString();
            }
            else
            {
                stageId.Value = currentStageNo.ToString();
            }
        }

        /// <summary>
        /// A missing or unparsable time string falls back to the current UTC time. The shuffle
        /// coroutine then finds no remaining time and starts the shuffle after three frames.
        /// </summary>
        public void SetSessionEndTime(string s)
        {
            try
            {
                SetSessionEndTime(DateTime.Parse(s));
            }
            catch
            {
                SetSessionEndTime(DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Stops and restarts the named coroutine, so each new end time replaces any pending
        /// shuffle timer. Without the stop, several timers could fire the shuffle more than once.
        /// </summary>
        public void SetSessionEndTime(DateTime utcTime)
        {
            sessionEndTime.Value = utcTime;
            StopCoroutine("SSAnim_c");
            StartCoroutine("SSAnim_c");
        }

        /// <summary>
        /// Waits until 7 seconds before the session end, then starts the shuffle. With 60 seconds
        /// remaining, endIn is 53 and the wait lasts 53 seconds. At 7 seconds or less, it yields
        /// three frames and starts at once.
        /// </summary>
        System.Collections.IEnumerator SSAnim_c()
        {
            print("DateTimeExt.UtcNow: " + DateTimeExt.UtcNow);
            print("DateTimeExt.Now: " + DateTimeExt.Now);

            float endIn = (float)sessionEndTime.Value.Subtract(DateTimeExt.UtcNow).Subtract(TimeSpan.FromSeconds(7)).TotalSeconds;

            print("remaining time: " + endIn);

            if (endIn > 0)
            {
                yield return new UnityEngine.WaitForSeconds(endIn);
            }
            else
            {
                yield return null;
                yield return null;
                yield return null;
            }

            machineAnims.StartShuffle();
        }

        /// <summary>
        /// Finds the configured option that matches the bet in the normal or power list and returns
        /// its rate. A bet whose ball type is neither, or that matches no option, gives 0.
        /// </summary>
        public double GetPayoutMultiplier(BetListItemData d)
        {
            BetListItemData betListItemData = null;
            if (d.betBall == BallType.Normal)
            {
                betListItemData = bettingPanel.availableNBets.FindSimilarItem(d);
            }
            else if (d.betBall == BallType.Power)
            {
                betListItemData = bettingPanel.availablePBets.FindSimilarItem(d);
            }
            if (betListItemData != null)
            {
                return betListItemData.payoutMultiplier;
            }
            return 0;
        }
    }
}
