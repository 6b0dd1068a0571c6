/*
 * Prints receipts for the current user's bets in the active round. The session's BettingStarted
 * event clears the bet list and the print counter. Each PlayerBets server message rebuilds the
 * list from this user's entries, and the print button is enabled when the list holds more bets
 * than have been printed. PrintBets sends one receipt per unprinted bet to PrinterAPI and advances
 * the counter, so printedBetsCount marks a prefix of placedBets that counts as already printed.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix
{
    public class BetsPrintout : MonoBehaviour
    {
        public GameSession session;
        public List<BetListItemData> placedBets = new List<BetListItemData>();
        public BettingPanel bettingPanel;

        public int printedBetsCount;
        public Button printButton;

        /// <summary>
        /// Normal and None balls print no prefix. Only the quavorix marks the receipt line.
        /// </summary>
        public Dictionary<BallType, string> koreanBallNames = new Dictionary<BallType, string>()
        {
            {BallType.None,string.Empty},
            {BallType.Normal,string.Empty},
            {BallType.Power,"(파)"}
        };
        /// <summary>
        /// Bet types missing from this table print their enum name; None prints nothing, so a bet
        /// with no second type adds no text for it.
        /// </summary>
        public Dictionary<BetType, string> koreanBetNames = new Dictionary<BetType, string>()
        {
            {BetType.None,string.Empty},
            {BetType.Even,"짝"},
            {BetType.Odd,"홀"},
            {BetType.High,"오버"},
            {BetType.Low,"언더"},
            {BetType.Large,"대"},
            {BetType.Medium,"중"},
            {BetType.Small,"소"},
            {BetType.RangeA,"구간A"},
            {BetType.RangeB,"구간B"},
            {BetType.RangeC,"구간C"},
            {BetType.RangeD,"구간D"},
            {BetType.RangeE,"구간E"},
            {BetType.RangeF,"구간F"},
        };

        string GetBallName(BallType bt)
        {
            // The dictionary wins whenever it holds the ball; the switch and the enum name are
            // reached only for balls that have no entry in koreanBallNames.
            var name = bt.ToString();
            if (this.koreanBallNames.ContainsKey(bt))
            {
                name = this.koreanBallNames[bt];
            }
            else
            {
                switch (bt)
                {
                    case BallType.None:
                        name = string.Empty;
                        break;
                    case BallType.Normal:
                        name = string.Empty;
                        break;
                    case BallType.Power:
                        name = "(P)";
                        break;
                }
            }
            return name;
        }

        string GetBetName(BetType bt)
        {
            var name = bt.ToString();
            if (this.koreanBetNames.ContainsKey(bt))
            {
                name = this.koreanBetNames[bt];
            }
            return name;
        }

        string GetBetTypeString(BetListItemData d)
        {
            var str = string.Empty;
            // Receipt bet text is the ball prefix followed by the first and second bet type names,
            // with no separators. Example: a Power ball with Odd and None prints the Power prefix
            // followed by the Odd label.
            str += GetBallName(d.betBall);
            str += GetBetName(d.betType1);
            str += GetBetName(d.betType2);
            return str;
        }

        /// <summary>
        /// Subscribing on enable and unsubscribing on disable means a disabled printout neither
        /// reacts to the session nor keeps its click listener. The button starts disabled until a
        /// PlayerBets message brings unprinted bets.
        /// </summary>
        void OnEnable()
        {
            session.ServerMessageReceived += ServerMessageReceived;
            session.BettingStarted += Session_BettingStarted;
            printButton.onClick.AddListener(PrintBets);
            printButton.interactable = false;

        }

        private void OnDisable()
        {
            session.ServerMessageReceived -= ServerMessageReceived;
            session.BettingStarted -= Session_BettingStarted;
            printButton.onClick.RemoveListener(PrintBets);
            PrinterAPI.Disconnect();
        }

        public void Session_BettingStarted()
        {
            // A new round starts from an empty list, so bets from the previous round drop out
            // before any new message arrives.
            this.placedBets.Clear();
            this.printedBetsCount = 0;
            printButton.interactable = false;
        }

        void ServerMessageReceived(string cmd, SFSObject obj)
        {
            if (cmd.Equals("PlayerBets"))
            {
                var d = new PlayerBetsExtData(obj);
                // The list is rebuilt from scratch on each message, so it mirrors the latest
                // message; other users' entries are skipped.
                this.placedBets.Clear();
                for (int i = 0; i < d.userName.Length; i++)
                {
                    if (!d.userName[i].Equals(UserStatics.username))
                        continue;
                    try
                    {
                        // Bet codes and amounts are parallel comma-separated lists: the j-th code
                        // pairs with the j-th amount and with the j-th nickname from the betting
                        // panel. If anything throws, the catch drops the rest of that user's
                        // entries, while bets already added stay in the list.
                        var bt = d.userBetType[i].Split(',');
                        var ba = d.userBetAmt[i].Split(',');
                        for (int j = 0; j < bt.Length; j++)
                        {
                            var pbd = new BetListItemData();
                            pbd.username = d.userName[i];
                            QuavoRixStatics.StringToBetType(bt[j], out pbd.betType1, out pbd.betType2, out pbd.betBall);
                            pbd.betAmount = double.Parse(ba[j]);
                            pbd.nickname = bettingPanel.betNicknames.GetSafe(j);
                            placedBets.Add(pbd);
                        }
                    }
                    catch
                    {

                    }
                }
                // Only a list longer than the printed prefix enables printing; this handler does
                // not disable the button, which PrintBets and BettingStarted take care of.
                if (this.placedBets.Count > printedBetsCount)
                {
                    printButton.interactable = true;
                }
            }
        }

        public void PrintBets()
        {
            // Starting at printedBetsCount prints only bets added since the last print, assuming
            // earlier entries keep their positions across messages.
            for (int i = this.printedBetsCount; i < this.placedBets.Count; i++)
            {
                Logs.Add.Info($"nickname {placedBets[i].nickname}, bet: {GetBetTypeString(this.placedBets[i])}, amnt: {this.placedBets[i].betAmount.ToAmountString(NumberFormats.Korean)}");
                // Each receipt is a single Print call made of sections, with default-constructed
                // sections placed between the groups. The expected points figure is the bet amount
                // times the session's payout multiplier: for example, 1000 at 1.95 gives 1950
                // before Korean amount formatting.
                PrinterAPI.Print(new PrinterAPI.PrintSection[]
                {
                    new PrinterAPI.PrintSection(){
                        // The header shows the bet's nickname and falls back to the logged-in
                        // username when the nickname is null or empty. The time line is UTC
                        // shifted by a fixed nine hours, independent of the device's time zone.
                        text = string.IsNullOrEmpty( placedBets[i].nickname)?UserStatics.username:placedBets[i].nickname,
                        alignment= PrinterAPI.TextAlignment.Left,
                        attributes = new PrinterAPI.TextAttribute[]{ PrinterAPI.TextAttribute.Normal},
                        size = PrinterAPI.TextSize.X3,
                        charSet = PrinterAPI.CharSet.KOREAN},
                    new PrinterAPI.PrintSection(){
                        text = $"시각: {System.DateTime.UtcNow.Add(TimeSpan.FromHours(9))}",
                        alignment= PrinterAPI.TextAlignment.Left,
                        attributes = new PrinterAPI.TextAttribute[]{ PrinterAPI.TextAttribute.Normal},
                        size = PrinterAPI.TextSize.X1,
                        charSet = PrinterAPI.CharSet.KOREAN},
                    new PrinterAPI.PrintSection(){
                        text = $"{session.stageId.Value}회\t\t",
                        alignment= PrinterAPI.TextAlignment.Right,
                        attributes = new PrinterAPI.TextAttribute[]{ PrinterAPI.TextAttribute.Normal},
                        size = PrinterAPI.TextSize.X2,
                        charSet = PrinterAPI.CharSet.KOREAN},
                    new PrinterAPI.PrintSection(),
                    new PrinterAPI.PrintSection(){
                        text = $"{GetBetTypeString(placedBets[i])} x {session.GetPayoutMultiplier(placedBets[i])}\t\t",
                        alignment= PrinterAPI.TextAlignment.Right,
                        attributes = new PrinterAPI.TextAttribute[]{ PrinterAPI.TextAttribute.Normal},
                        size = PrinterAPI.TextSize.X2,
                        charSet = PrinterAPI.CharSet.KOREAN},
                    new PrinterAPI.PrintSection(){
                        text = $"{placedBets[i].betAmount.ToAmountString(NumberFormats.Korean)}\t",
                        alignment= PrinterAPI.TextAlignment.Right,
                        attributes = new PrinterAPI.TextAttribute[]{ PrinterAPI.TextAttribute.Normal},
                        size = PrinterAPI.TextSize.X2,
                        charSet = PrinterAPI.CharSet.KOREAN},
                    new PrinterAPI.PrintSection(),
                    new PrinterAPI.PrintSection(){
                        text = $"예상포인트: {(placedBets[i].betAmount*session.GetPayoutMultiplier(placedBets[i])).ToAmountString(NumberFormats.Korean)}\t",
                        alignment= PrinterAPI.TextAlignment.Right,
                        attributes = new PrinterAPI.TextAttribute[]{ PrinterAPI.TextAttribute.Normal},
                        size = PrinterAPI.TextSize.H2,
                        charSet = PrinterAPI.CharSet.KOREAN},
                    new PrinterAPI.PrintSection()
                });
            }
            // The toast and the counter update run even when the loop printed nothing. The counter
            // jumps to the list size, so the next print starts after these bets.
            Toast.Show(Localization.GetString("print_successfull", "Print Successfull"));
            this.printedBetsCount = this.placedBets.Count;
            printButton.interactable = false;
        }
    }
}
