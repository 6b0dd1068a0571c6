/*
 * Gathers the shared constants and static helpers of the QuavoRix betting game, together with
 * message classes for its SmartFoxServer extension commands. The static helpers translate between
 * short bet codes such as "ehb" or "p_rab" and BetType/BallType values, group bets into
 * categories, and decide which bet a drawn ball total wins. The normal ball has one set of bands,
 * and the quavorix (BallType.Power) has a narrower one. Each message class pairs a Cmd name with a
 * constructor that copies fields out of a received SFSObject. The two category tables and the band
 * thresholds in GetWinBetType must be kept in step, because the quavorix offers only a subset of
 * the bet types.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System;
using System.Runtime.CompilerServices;

namespace QuavoRix
{
    /// <summary>
    /// Holds only constants and static members, so no instance state exists; none of its members
    /// needs a scene object even though it derives from MonoBehaviour.
    /// </summary>
    public class QuavoRixStatics : MonoBehaviour
    {
        /// <summary>
        /// Both lobby constants hold the same scene name; the game room has a scene of its own.
        /// </summary>
        public const string PBMobileLobbyScene = "QuavoRixLobby";
        public const string DesktopLobbyScene = "QuavoRixLobby";
        public const string DesktopGameRoomScene = "QuavoRixGameRoom";

        /// <summary>
        /// Zone and lobby room names on the SmartFoxServer side, referred to by string, so they
        /// must match the server's names exactly.
        /// </summary>
        public const string SFSZone = "Tp_Zn_Quavorix";
        public const string SFSLobbyRoom = "Lobby";

        public static string BaseUrlLobbyTable
        {
            get
            {
                return "http://" + ServerConfig.webServicesAddress + "/uploads/pb_tableimg/";
            }
        }

        /// <summary>
        /// Bet types offered per category for the normal ball, read through GetCategoryBet. The
        /// combo categories EOHL and EOLMS list the single bet types their pairs are made from
        /// (parity plus High/Low or Small/Medium/Large), not the pairs themselves. Lookups use the
        /// dictionary indexer, so a category missing here, such as None, throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<BetCategory, BetType[]> categoryBetsNormalBall = new Dictionary<BetCategory, BetType[]>
        {
            {BetCategory.EO, new BetType[] { BetType.Even, BetType.Odd } },
            {BetCategory.HL, new BetType[] { BetType.High, BetType.Low } },
            {BetCategory.LMS, new BetType[] { BetType.Large, BetType.Medium, BetType.Small } },
            {BetCategory.Range, new BetType[] { BetType.RangeA, BetType.RangeB, BetType.RangeC, BetType.RangeD, BetType.RangeE, BetType.RangeF } },
            {BetCategory.EOHL, new BetType[] { BetType.Even, BetType.Odd, BetType.High, BetType.Low } },
            {BetCategory.EOLMS, new BetType[] { BetType.Even, BetType.Odd, BetType.Large, BetType.Medium, BetType.Small } },
        };

        /// <summary>
        /// The power table has no LMS or EOLMS entries and only ranges A-D, matching the quavorix
        /// bands in GetWinBetType.
        /// </summary>
        public static Dictionary<BetCategory, BetType[]> categoryBetsQuavoRix = new Dictionary<BetCategory, BetType[]>
        {
            {BetCategory.EO, new BetType[] { BetType.Even, BetType.Odd } },
            {BetCategory.HL, new BetType[] { BetType.High, BetType.Low } },
            {BetCategory.Range, new BetType[] { BetType.RangeA, BetType.RangeB, BetType.RangeC, BetType.RangeD } },
            {BetCategory.EOHL, new BetType[] { BetType.Even, BetType.Odd, BetType.High, BetType.Low } },
        };

        /// <summary>
        /// Decodes a bet code into up to two bet types and the ball it applies to. Single codes
        /// fill b1 and set b2 to None. Two-part codes put the parity in b1 and High/Low or
        /// Small/Medium/Large in b2, e.g. "omeb" gives Odd, Medium, Normal. Every path assigns all
        /// three outputs. BetTypeToString(ball, b1, b2) rebuilds every code this accepts, e.g.
        /// (Normal, Odd, Medium) gives back "omeb".
        /// </summary>
        public static void StringToBetType(string code, out BetType b1, out BetType b2, out BallType ball)
        {
            switch (code)
            {
                case "eb":
                    b1 = BetType.Even;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "ob":
                    b1 = BetType.Odd;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "hb":
                    b1 = BetType.High;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "lb":
                    b1 = BetType.Low;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "smb":
                    b1 = BetType.Small;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "meb":
                    b1 = BetType.Medium;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "lrb":
                    b1 = BetType.Large;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "rab":
                    b1 = BetType.RangeA;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "rbb":
                    b1 = BetType.RangeB;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "rcb":
                    b1 = BetType.RangeC;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "rdb":
                    b1 = BetType.RangeD;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "reb":
                    b1 = BetType.RangeE;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;
                case "rfb":
                    b1 = BetType.RangeF;
                    b2 = BetType.None;
                    ball = BallType.Normal;
                    break;

                // Two-part codes are the parity letter followed by the second bet's single code,
                // e.g. "e" + "hb" = "ehb" and "o" + "smb" = "osmb".
                case "ehb":
                    b1 = BetType.Even;
                    b2 = BetType.High;
                    ball = BallType.Normal;
                    break;
                case "elb":
                    b1 = BetType.Even;
                    b2 = BetType.Low;
                    ball = BallType.Normal;
                    break;
                case "ohb":
                    b1 = BetType.Odd;
                    b2 = BetType.High;
                    ball = BallType.Normal;
                    break;
                case "olb":
                    b1 = BetType.Odd;
                    b2 = BetType.Low;
                    ball = BallType.Normal;
                    break;
                case "esmb":
                    b1 = BetType.Even;
                    b2 = BetType.Small;
                    ball = BallType.Normal;
                    break;
                case "emeb":
                    b1 = BetType.Even;
                    b2 = BetType.Medium;
                    ball = BallType.Normal;
                    break;
                case "elrb":
                    b1 = BetType.Even;
                    b2 = BetType.Large;
                    ball = BallType.Normal;
                    break;
                case "osmb":
                    b1 = BetType.Odd;
                    b2 = BetType.Small;
                    ball = BallType.Normal;
                    break;
                case "omeb":
                    b1 = BetType.Odd;
                    b2 = BetType.Medium;
                    ball = BallType.Normal;
                    break;
                case "olrb":
                    b1 = BetType.Odd;
                    b2 = BetType.Large;
                    ball = BallType.Normal;
                    break;

                // Codes with the "p_" prefix are on the quavorix. Only single parity, high/low
                // and ranges A-D exist for it.
                case "p_eb":
                    b1 = BetType.Even;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                case "p_ob":
                    b1 = BetType.Odd;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                case "p_hb":
                    b1 = BetType.High;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                case "p_lb":
                    b1 = BetType.Low;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                case "p_rab":
                    b1 = BetType.RangeA;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                case "p_rbb":
                    b1 = BetType.RangeB;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                case "p_rcb":
                    b1 = BetType.RangeC;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                case "p_rdb":
                    b1 = BetType.RangeD;
                    b2 = BetType.None;
                    ball = BallType.Power;
                    break;
                // An unknown code, including null (a C# switch on a null string goes to default),
                // yields None for all three outputs. ball is None only in this branch, so ball
                // alone tells whether the code was recognised.
                default:
                    b1 = BetType.None;
                    b2 = BetType.None;
                    ball = BallType.None;
                    break;
            }
        }

        /// <summary>
        /// Array form of the decoder: the same codes as the overload above, but the result holds
        /// one element per bet part with no None padding. For example, "elrb" gives {Even, Large}
        /// with Normal, and "p_hb" gives {High} with Power. Each call allocates a new array.
        /// </summary>
        public static void StringToBetType(string code, out BetType[] bets, out BallType ball)
        {
            switch (code)
            {
                case "eb":
                    bets = new BetType[] { BetType.Even };
                    ball = BallType.Normal;
                    break;
                case "ob":
                    bets = new BetType[] { BetType.Odd };
                    ball = BallType.Normal;
                    break;
                case "hb":
                    bets = new BetType[] { BetType.High };
                    ball = BallType.Normal;
                    break;
                case "lb":
                    bets = new BetType[] { BetType.Low };
                    ball = BallType.Normal;
                    break;
                case "smb":
                    bets = new BetType[] { BetType.Small };
                    ball = BallType.Normal;
                    break;
                case "meb":
                    bets = new BetType[] { BetType.Medium };
                    ball = BallType.Normal;
                    break;
                case "lrb":
                    bets = new BetType[] { BetType.Large };
                    ball = BallType.Normal;
                    break;
                case "rab":
                    bets = new BetType[] { BetType.RangeA };
                    ball = BallType.Normal;
                    break;
                case "rbb":
                    bets = new BetType[] { BetType.RangeB };
                    ball = BallType.Normal;
                    break;
                case "rcb":
                    bets = new BetType[] { BetType.RangeC };
                    ball = BallType.Normal;
                    break;
                case "rdb":
                    bets = new BetType[] { BetType.RangeD };
                    ball = BallType.Normal;
                    break;
                case "reb":
                    bets = new BetType[] { BetType.RangeE };
                    ball = BallType.Normal;
                    break;
                case "rfb":
                    bets = new BetType[] { BetType.RangeF };
                    ball = BallType.Normal;
                    break;

                case "ehb":
                    bets = new BetType[] { BetType.Even, BetType.High };
                    ball = BallType.Normal;
                    break;
                case "elb":
                    bets = new BetType[] { BetType.Even, BetType.Low };
                    ball = BallType.Normal;
                    break;
                case "ohb":
                    bets = new BetType[] { BetType.Odd, BetType.High };
                    ball = BallType.Normal;
                    break;
                case "olb":
                    bets = new BetType[] { BetType.Odd, BetType.Low };
                    ball = BallType.Normal;
                    break;
                case "esmb":
                    bets = new BetType[] { BetType.Even, BetType.Small };
                    ball = BallType.Normal;
                    break;
                case "emeb":
                    bets = new BetType[] { BetType.Even, BetType.Medium };
                    ball = BallType.Normal;
                    break;
                case "elrb":
                    bets = new BetType[] { BetType.Even, BetType.Large };
                    ball = BallType.Normal;
                    break;
                case "osmb":
                    bets = new BetType[] { BetType.Odd, BetType.Small };
                    ball = BallType.Normal;
                    break;
                case "omeb":
                    bets = new BetType[] { BetType.Odd, BetType.Medium };
                    ball = BallType.Normal;
                    break;
                case "olrb":
                    bets = new BetType[] { BetType.Odd, BetType.Large };
                    ball = BallType.Normal;
                    break;

                case "p_eb":
                    bets = new BetType[] { BetType.Even };
                    ball = BallType.Power;
                    break;
                case "p_ob":
                    bets = new BetType[] { BetType.Odd };
                    ball = BallType.Power;
                    break;
                case "p_hb":
                    bets = new BetType[] { BetType.High };
                    ball = BallType.Power;
                    break;
                case "p_lb":
                    bets = new BetType[] { BetType.Low };
                    ball = BallType.Power;
                    break;
                case "p_rab":
                    bets = new BetType[] { BetType.RangeA };
                    ball = BallType.Power;
                    break;
                case "p_rbb":
                    bets = new BetType[] { BetType.RangeB };
                    ball = BallType.Power;
                    break;
                case "p_rcb":
                    bets = new BetType[] { BetType.RangeC };
                    ball = BallType.Power;
                    break;
                case "p_rdb":
                    bets = new BetType[] { BetType.RangeD };
                    ball = BallType.Power;
                    break;
                // An unknown code still yields a one-element array, holding default(BetType), the
                // enum member with value zero. Its Length is 1 just like a recognised single bet,
                // so only ball being None marks the failure here.
                default:
                    bets = new BetType[1];
                    ball = BallType.None;
                    break;
            }
        }

        /// <summary>
        /// Encodes bets back into a code, accepting either one bet or a (b1, b2) pair where b2 may
        /// be None, so it takes the output of either decoder. A pair with a real second bet becomes
        /// the parity letter plus the second bet's single code, e.g. (Odd, Large) gives "o" + "lrb"
        /// = "olrb". The power prefix is added last, so (Power, RangeC) gives "rcb" and then
        /// "p_rcb".
        /// </summary>
        public static string BetTypeToString(BallType ball, params BetType[] betTypes)
        {
            // Stays empty when no branch matches: an empty array, three or more elements, or a
            // first bet of None all leave it empty.
            string code = string.Empty;

            // A second element of None counts as a single bet, so (Even, None) encodes the same as
            // (Even), giving "eb".
            if (betTypes.Length == 1 || (betTypes.Length == 2 && betTypes[1] == BetType.None))
            {
                switch (betTypes[0])
                {
                    case BetType.Even:
                        code = "eb";
                        break;
                    case BetType.Odd:
                        code = "ob";
                        break;
                    case BetType.High:
                        code = "hb";
                        break;
                    case BetType.Low:
                        code = "lb";
                        break;
                    case BetType.Large:
                        code = "lrb";
                        break;
                    case BetType.Medium:
                        code = "meb";
                        break;
                    case BetType.Small:
                        code = "smb";
                        break;
                    case BetType.RangeA:
                        code = "rab";
                        break;
                    case BetType.RangeB:
                        code = "rbb";
                        break;
                    case BetType.RangeC:
                        code = "rcb";
                        break;
                    case BetType.RangeD:
                        code = "rdb";
                        break;
                    case BetType.RangeE:
                        code = "reb";
                        break;
                    case BetType.RangeF:
                        code = "rfb";
                        break;
                }
            }
            else if (betTypes.Length == 2)
            {
                // Only Even and Odd give a prefix; any other first bet leaves the prefix empty,
                // and the result is just the second bet's code.
                switch (betTypes[0])
                {
                    case BetType.Even:
                        code = "e";
                        break;
                    case BetType.Odd:
                        code = "o";
                        break;
                }

                switch (betTypes[1])
                {
                    case BetType.High:
                        code += "hb";
                        break;
                    case BetType.Low:
                        code += "lb";
                        break;
                    case BetType.Large:
                        code += "lrb";
                        break;
                    case BetType.Medium:
                        code += "meb";
                        break;
                    case BetType.Small:
                        code += "smb";
                        break;
                }
            }

            // Applied after the switches even when they left code empty, in which case the result
            // is just "p_".
            if (ball == BallType.Power) code = "p_" + code;
            return code;
        }

        /// <summary>
        /// Returns the array stored in the matching table itself, not a copy, so writing into the
        /// result changes the table for every later caller. A category missing from the chosen
        /// table throws KeyNotFoundException from the indexer, e.g. (LMS, Power) or (EOLMS, Power).
        /// Any ball other than Normal or Power gets a new empty array.
        /// </summary>
        public static BetType[] GetCategoryBet(BetCategory category, BallType ball)
        {
            switch (ball)
            {
                case BallType.Normal:
                    return categoryBetsNormalBall[category];
                case BallType.Power:
                    return categoryBetsQuavoRix[category];
                default:
                    return new BetType[0];
            }
        }

        /// <summary>
        /// Classifies one bet or a (b1, b2) pair. A pair whose second bet is High or Low is EOHL,
        /// and one whose second bet is Small, Medium or Large is EOLMS; the first bet is not
        /// checked. A single bet, or a pair padded with None, is classified by its own type, e.g.
        /// (RangeE) gives Range and (Odd, None) gives EO. Everything else returns None: an empty
        /// array, three elements, a pair whose second bet is Even/Odd or a range, or a lone None.
        /// </summary>
        public static BetCategory GetBetCategory(params BetType[] betTypes)
        {
            if (betTypes.Length == 2 && betTypes[1] != BetType.None)
            {
                switch (betTypes[1])
                {
                    case BetType.High:
                    case BetType.Low:
                        return BetCategory.EOHL;
                    case BetType.Large:
                    case BetType.Medium:
                    case BetType.Small:
                        return BetCategory.EOLMS;
                }
            }

            if (betTypes.Length == 1 || (betTypes.Length == 2 && betTypes[1] == BetType.None))
            {
                switch (betTypes[0])
                {
                    case BetType.Even:
                    case BetType.Odd:
                        return BetCategory.EO;
                    case BetType.High:
                    case BetType.Low:
                        return BetCategory.HL;
                    case BetType.Large:
                    case BetType.Medium:
                    case BetType.Small:
                        return BetCategory.LMS;
                    case BetType.RangeA:
                    case BetType.RangeB:
                    case BetType.RangeC:
                    case BetType.RangeD:
                    case BetType.RangeE:
                    case BetType.RangeF:
                        return BetCategory.Range;
                }
            }

            return BetCategory.None;
        }

        /// <summary>
        /// Decides which bet type of a category a drawn total wins, returning None when the total
        /// falls outside every band. Thresholds are exclusive upper bounds tested from the lowest
        /// band up, so the first bound that exceeds the sum picks the result. Combo categories
        /// (EOHL, EOLMS) and None reach the default branch and yield None, so this gives no result
        /// for a combo as a whole.
        /// </summary>
        public static BetType GetWinBetType(BetCategory category, int ballsSum, BallType ball)
        {
            // Only BallType.Power selects the quavorix bands; Normal and any other ball value use
            // the normal bands.
            bool isQuavoRix = ball == BallType.Power;

            // Without this guard a negative total would pass the first "< bound" test and land in
            // the lowest band (Low, Small or RangeA).
            if (ballsSum < 0) return BetType.None;

            switch (category)
            {
                // Parity is the same for both balls and has no upper limit, so 0 counts as Even
                // and 131 as Odd, even where other categories give None.
                case BetCategory.EO:
                    if (ballsSum % 2 == 0) return BetType.Even;
                    else return BetType.Odd;

                case BetCategory.HL:
                    if (isQuavoRix)
                    {
                        // Quavorix totals 0-4 are Low and 5-9 are High. Totals of 10 and above
                        // give None.
                        if (ballsSum < 5) return BetType.Low;
                        else if (ballsSum < 10) return BetType.High;
                        else return BetType.None;
                    }
                    else
                    {
                        // Normal ball: 0-72 is Low and 73-130 is High, e.g. 72 is Low and 73 is
                        // High. 131 and above give None, the same ceiling as LMS and Range below.
                        if (ballsSum < 73) return BetType.Low;
                        else if (ballsSum < 131) return BetType.High;
                        else return BetType.None;
                    }

                case BetCategory.LMS:
                    // Small, Medium and Large exist only for the normal ball, matching
                    // categoryBetsQuavoRix, which has no LMS entry.
                    if (isQuavoRix) return BetType.None;
                    else
                    {
                        // Normal ball bands are 0-64 Small, 65-80 Medium and 81-130 Large, so a
                        // total of 80 is Medium and 81 is Large. These bands do not line up with
                        // the High/Low split at 73.
                        if (ballsSum < 65) return BetType.Small;
                        else if (ballsSum < 81) return BetType.Medium;
                        else if (ballsSum < 131) return BetType.Large;
                        else return BetType.None;
                    }

                case BetCategory.Range:
                    if (isQuavoRix)
                    {
                        // The quavorix bands are 0-2 A, 3-4 B, 5-6 C and 7-9 D. That gives four
                        // ranges here against six for the normal ball.
                        if (ballsSum < 3) return BetType.RangeA;
                        else if (ballsSum < 5) return BetType.RangeB;
                        else if (ballsSum < 7) return BetType.RangeC;
                        else if (ballsSum < 10) return BetType.RangeD;
                        else return BetType.None;
                    }
                    else
                    {
                        // Normal ball bands are 0-35 A, 36-49 B, 50-57 C, 58-65 D, 66-78 E and
                        // 79-130 F. For a total of 60: Range gives RangeD, LMS gives Small, HL
                        // gives Low and EO gives Even.
                        if (ballsSum < 36) return BetType.RangeA;
                        else if (ballsSum < 50) return BetType.RangeB;
                        else if (ballsSum < 58) return BetType.RangeC;
                        else if (ballsSum < 66) return BetType.RangeD;
                        else if (ballsSum < 79) return BetType.RangeE;
                        else if (ballsSum < 131) return BetType.RangeF;
                        else return BetType.None;
                    }

                default:
                    return BetType.None;
            }
        }

        /// <summary>
        /// Picks the stage number to show. A positive linkStageNo replaces stageNo, and zero or a
        /// negative one falls back to stageNo, e.g. (12, 0) gives 12 and (12, 305) gives 305.
        /// </summary>
        public static int GetDisplayStageID(int stageNo, int linkStageNo)
        {
            if (linkStageNo > 0) return linkStageNo;
            return stageNo;
        }
    }

    /// <summary>
    /// Lobby room list received as parallel arrays: element i of every array describes the same
    /// room, and roomName sets the count.
    /// </summary>
    public class QuavorixGameRoomsExtData
    {
        public const string Cmd = "QuavorixGameRooms";

        public string[] roomName;
        public string[] roomDisplayName;
        public string[] gameLogo;
        public short[] gameType;
        public string[] moneyType;
        public double[] buyIn;
        public int[] maxPlayers;
        public bool[] locked;
        public string[] sessionEndTime;
        public int[] sessionTime;

        public QuavorixGameRoomsExtData(SFSObject dataObj)
        {
            // Read first because its Length is passed as the second argument to every later read
            // in this constructor.
            this.roomName = dataObj.GetUtfStringArraySafe("roomName");
            this.roomDisplayName = dataObj.GetUtfStringArraySafe("roomDisplayName", this.roomName.Length);
            this.gameType = dataObj.GetShortArraySafe("gameType", this.roomName.Length);
            this.moneyType = dataObj.GetUtfStringArraySafe("moneyType", this.roomName.Length);
            this.gameLogo = dataObj.GetUtfStringArraySafe("gameLogo", this.roomName.Length);
            // Buy-ins arrive as a string array, and ParseToDouble turns that into the double array
            // stored here.
            this.buyIn = dataObj.GetUtfStringArraySafe("buyIn", this.roomName.Length).ParseToDouble();
            this.maxPlayers = dataObj.GetIntArraySafe("maxPlayers", this.roomName.Length);
            this.locked = dataObj.GetBoolArraySafe("locked", this.roomName.Length);
            this.sessionEndTime = dataObj.GetUtfStringArraySafe("sessionEndTime", this.roomName.Length);
            this.sessionTime = dataObj.GetIntArraySafe("sessionTime", this.roomName.Length);

            // Fills in a logo for every room whose entry is null or empty: game type 0 gets
            // "korea.png" and any other type gets "teamball.png". The loop runs over gameLogo and
            // reads gameType at the same index, so gameType must be at least as long as gameLogo.
            for (int i = 0; i < gameLogo.Length; i++)
            {
                if (string.IsNullOrEmpty(gameLogo[i]))
                {
                    gameLogo[i] = gameType[i] == 0 ? "korea.png" : "teamball.png";
                }
            }
        }
    }

    /// <summary>
    /// Names the room removed on the server, carried by the "RoomDestroyed" command.
    /// </summary>
    public class RoomDestroyedExtData
    {
        public const string Cmd = "RoomDestroyed";

        public string roomName;

        public RoomDestroyedExtData(SFSObject dataObj)
        {
            this.roomName = dataObj.GetUtfStringSafe("roomName");
        }
    }

    /// <summary>
    /// Single-room form of QuavorixGameRoomsExtData: the same keys, read as scalars instead of
    /// arrays.
    /// </summary>
    public class NewQuavorixRoomExtData
    {
        public const string Cmd = "NewQuavorixRoom";

        public string roomName;
        public string roomDisplayName;
        public short gameType;
        public string gameLogo;
        public string moneyType;
        public double buyIn;
        public int maxPlayers;
        public bool locked;
        public string sessionEndTime;
        public int sessionTime;

        public NewQuavorixRoomExtData(SFSObject dataObj)
        {
            this.roomName = dataObj.GetUtfStringSafe("roomName");
            this.roomDisplayName = dataObj.GetUtfStringSafe("roomDisplayName");
            this.gameType = dataObj.GetShort("gameType");
            this.gameLogo = dataObj.GetUtfStringSafe("gameLogo");
            this.moneyType = dataObj.GetUtfStringSafe("moneyType");
            // As in the list message, buyIn travels as a string and is parsed to double.
            this.buyIn = dataObj.GetUtfStringSafe("buyIn").ParseToDouble();
            this.maxPlayers = dataObj.GetIntSafe("maxPlayers");
            this.locked = dataObj.GetBoolSafe("locked");
            this.sessionEndTime = dataObj.GetUtfStringSafe("sessionEndTime");
            this.sessionTime = dataObj.GetIntSafe("sessionTime");

            // Applies the same default-logo rule as QuavorixGameRoomsExtData, here for a single
            // room.
            if (string.IsNullOrEmpty(gameLogo))
            {
                gameLogo = gameType == 0 ? "korea.png" : "teamball.png";
            }
        }
    }

    /// <summary>
    /// Same payload as RoomDestroyedExtData, only a roomName, but under its own command name, so
    /// the two messages are told apart by Cmd alone.
    /// </summary>
    public class PowRoomDestroyedExtData
    {
        public const string Cmd = "PowRoomDestroyed";

        public string roomName;

        public PowRoomDestroyedExtData(SFSObject dataObj)
        {
            this.roomName = dataObj.GetUtfStringSafe("roomName");
        }
    }

    /// <summary>
    /// Full description of a game room: its session timing, stake limits and, per bet category, an
    /// allowed flag plus payout rates for the normal ball and for the quavorix.
    /// </summary>
    public class RoomInfoExtData
    {
        public const string Cmd = "RoomInfo";

        public short gameType;
        public string moneyType;
        public string roomDisplayName;
        public double gameBuyIn;
        public double unitBetAmt;
        public int maxUnitBetMul;
        public short sessionTimeUnit;
        public int sessionTime;
        public double depositAmt;
        public int stageNo;
        public int linkStageNo;
        public string sessionStartTime;
        public string sessionEndTime;
        public int bettingPreclosureSeconds;
        public bool betAllowed;

        public bool eoBetAllowed;
        public double eoRate;

        public bool hlBetAllowed;
        public double hlRate;

        public bool smlBetAllowed;
        public double sRate;
        public double mRate;
        public double lRate;

        public bool rangeBetAllowed;
        public double aRate;
        public double bRate;
        public double cRate;
        public double dRate;
        public double eRate;
        public double fRate;

        public bool eohlComboBetAllowed;
        public double ehRate;
        public double eloRate;
        public double ohRate;
        public double oloRate;

        public bool eohsmlComboBetAllowed;
        public double esRate;
        public double emRate;
        public double elaRate;
        public double osRate;
        public double omRate;
        public double olaRate;

        public bool eoPowBetAllowed;
        public double eoPowRate;

        public bool hlPowBetAllowed;
        public double hlPowRate;

        public bool rangePowBetAllowed;
        public double aPowRate;
        public double bPowRate;
        public double cPowRate;
        public double dPowRate;

        public bool eohlComboPowBetAllowed;
        public double ehPowRate;
        public double eloPowRate;
        public double ohPowRate;
        public double oloPowRate;

        public RoomInfoExtData(SFSObject dataObj)
        {
            // Amounts (buy-in, unit bet, deposit) and every rate are sent as strings and parsed to
            // double; counts, seconds and stage numbers arrive as ints.
            this.gameType = dataObj.GetShort("gameType");
            this.moneyType = dataObj.GetUtfStringSafe("moneyType");
            this.roomDisplayName = dataObj.GetUtfStringSafe("roomDisplayName");
            this.gameBuyIn = dataObj.GetUtfStringSafe("gameBuyIn").ParseToDouble();
            this.unitBetAmt = dataObj.GetUtfStringSafe("unitBetAmt").ParseToDouble();
            this.maxUnitBetMul = dataObj.GetIntSafe("maxUnitBetMul");
            this.sessionTimeUnit = dataObj.GetShort("sessionTimeUnit");
            this.sessionTime = dataObj.GetIntSafe("sessionTime");
            this.depositAmt = dataObj.GetUtfStringSafe("depositAmt").ParseToDouble();
            // stageNo and linkStageNo are the two inputs of QuavoRixStatics.GetDisplayStageID.
            this.stageNo = dataObj.GetIntSafe("stageNo");
            this.linkStageNo = dataObj.GetIntSafe("linkStageNo");
            this.sessionStartTime = dataObj.GetUtfStringSafe("sessionStartTime");
            this.sessionEndTime = dataObj.GetUtfStringSafe("sessionEndTime");
            this.bettingPreclosureSeconds = dataObj.GetIntSafe("bettingPreclosureSeconds");
            this.betAllowed = dataObj.GetBoolSafe("betAllowed");

            this.eoBetAllowed = dataObj.GetBoolSafe("eoBetAllowed");
            this.eoRate = dataObj.GetUtfStringSafe("eoRate").ParseToDouble();

            this.hlBetAllowed = dataObj.GetBoolSafe("hlBetAllowed");
            this.hlRate = dataObj.GetUtfStringSafe("hlRate").ParseToDouble();

            // Wire keys do not always match field names: sRate, mRate and lRate come from
            // "smRate", "meRate" and "lrRate". Renaming a field therefore never changes which key
            // is read.
            this.smlBetAllowed = dataObj.GetBoolSafe("smlBetAllowed");
            this.sRate = dataObj.GetUtfStringSafe("smRate").ParseToDouble();
            this.mRate = dataObj.GetUtfStringSafe("meRate").ParseToDouble();
            this.lRate = dataObj.GetUtfStringSafe("lrRate").ParseToDouble();

            this.rangeBetAllowed = dataObj.GetBoolSafe("rangeBetAllowed");
            this.aRate = dataObj.GetUtfStringSafe("rangeARate").ParseToDouble();
            this.bRate = dataObj.GetUtfStringSafe("rangeBRate").ParseToDouble();
            this.cRate = dataObj.GetUtfStringSafe("rangeCRate").ParseToDouble();
            this.dRate = dataObj.GetUtfStringSafe("rangeDRate").ParseToDouble();
            this.eRate = dataObj.GetUtfStringSafe("rangeERate").ParseToDouble();
            this.fRate = dataObj.GetUtfStringSafe("rangeFRate").ParseToDouble();

            this.eohlComboBetAllowed = dataObj.GetBoolSafe("eohlComboBetAllowed");
            this.ehRate = dataObj.GetUtfStringSafe("ehRate").ParseToDouble();
            // eloRate and oloRate come from the keys "elRate" and "olRate".
            this.eloRate = dataObj.GetUtfStringSafe("elRate").ParseToDouble();
            this.ohRate = dataObj.GetUtfStringSafe("ohRate").ParseToDouble();
            this.oloRate = dataObj.GetUtfStringSafe("olRate").ParseToDouble();

            // The flag field is eohsmlComboBetAllowed, but the key read is "eosmlComboBetAllowed".
            // The six rates follow the bet code stems esm, eme, elr, osm, ome and olr.
            this.eohsmlComboBetAllowed = dataObj.GetBoolSafe("eosmlComboBetAllowed");
            this.esRate = dataObj.GetUtfStringSafe("esmRate").ParseToDouble();
            this.emRate = dataObj.GetUtfStringSafe("emeRate").ParseToDouble();
            this.elaRate = dataObj.GetUtfStringSafe("elrRate").ParseToDouble();
            this.osRate = dataObj.GetUtfStringSafe("osmRate").ParseToDouble();
            this.omRate = dataObj.GetUtfStringSafe("omeRate").ParseToDouble();
            this.olaRate = dataObj.GetUtfStringSafe("olrRate").ParseToDouble();

            // The quavorix rate keys use "Power" while the allowed flags use "Pow", e.g.
            // "eoPowerRate" beside "eoPowBetAllowed".
            this.eoPowBetAllowed = dataObj.GetBoolSafe("eoPowBetAllowed");
            this.eoPowRate = dataObj.GetUtfStringSafe("eoPowerRate").ParseToDouble();

            this.hlPowBetAllowed = dataObj.GetBoolSafe("hlPowBetAllowed");
            this.hlPowRate = dataObj.GetUtfStringSafe("hlPowerRate").ParseToDouble();

            // Only ranges A-D get quavorix rates, matching the four quavorix ranges in
            // categoryBetsQuavoRix.
            this.rangePowBetAllowed = dataObj.GetBoolSafe("rangePowBetAllowed");
            this.aPowRate = dataObj.GetUtfStringSafe("rangeAPowerRate").ParseToDouble();
            this.bPowRate = dataObj.GetUtfStringSafe("rangeBPowerRate").ParseToDouble();
            this.cPowRate = dataObj.GetUtfStringSafe("rangeCPowerRate").ParseToDouble();
            this.dPowRate = dataObj.GetUtfStringSafe("rangeDPowerRate").ParseToDouble();
        }
    }

    /// <summary>
    /// Why a room join failed, keyed by the room it was for; message is text from the server.
    /// </summary>
    public class RoomJoinFailureExtData
    {
        public const string Cmd = "RoomJoinFailure";

        public string roomName;
        public string message;

        public RoomJoinFailureExtData(SFSObject dataObj)
        {
            this.roomName = dataObj.GetUtfStringSafe("roomName");
            this.message = dataObj.GetUtfStringSafe("message");
        }
    }
    /// <summary>
    /// A new deposit amount, sent as a string and parsed to double like the other amounts.
    /// </summary>
    public class DepositAmtUpdateExtData
    {
        public const string Cmd = "DepositAmtUpdate";

        public double depositAmt;

        public DepositAmtUpdateExtData(SFSObject dataObj)
        {
            this.depositAmt = dataObj.GetUtfStringSafe("depositAmt").ParseToDouble();
        }
    }

    /// <summary>
    /// Result of a previous session in a game room: its stage numbers and the winning balls, with
    /// the power ball kept apart from winBalls.
    /// </summary>
    public class PrevSessDataExtData
    {
        public const string Cmd = "PrevSessData";

        public string gameRoomName;

        /// <summary>
        /// Same pairing as stageNo and linkStageNo, with the shape of
        /// QuavoRixStatics.GetDisplayStageID's arguments.
        /// </summary>
        public int prevStageNo;
        public int prevLinkStageNo;
        public int winPowBall;
        public int[] winBalls;

        public PrevSessDataExtData(SFSObject dataObj)
        {
            this.gameRoomName = dataObj.GetUtfStringSafe("gameRoomName");
            this.prevStageNo = dataObj.GetIntSafe("prevStageNo");
            this.prevLinkStageNo = dataObj.GetIntSafe("prevLinkStageNo");
            this.winPowBall = dataObj.GetIntSafe("winPowBall");
            this.winBalls = dataObj.GetIntArraySafe("winBalls");
        }
    }
    /// <summary>
    /// Carries RoomInfoExtData's session fields under the same keys (stage numbers, start and end
    /// times, preclosure seconds, betAllowed), plus the room name.
    /// </summary>
    public class NewGameStartExtData
    {
        public const string Cmd = "NewGameStart";

        public string gameRoomName;

        public int stageNo;
        public int linkStageNo;
        public string sessionStartTime;
        public string sessionEndTime;
        public int bettingPreclosureSeconds;
        public bool betAllowed;

        public NewGameStartExtData(SFSObject dataObj)
        {
            this.gameRoomName = dataObj.GetUtfStringSafe("gameRoomName");
            this.stageNo = dataObj.GetIntSafe("stageNo");
            this.linkStageNo = dataObj.GetIntSafe("linkStageNo");
            this.sessionStartTime = dataObj.GetUtfStringSafe("sessionStartTime");
            this.sessionEndTime = dataObj.GetUtfStringSafe("sessionEndTime");
            this.bettingPreclosureSeconds = dataObj.GetIntSafe("bettingPreclosureSeconds");
            this.betAllowed = dataObj.GetBoolSafe("betAllowed");
        }
    }
    /// <summary>
    /// A single flag read from the same "betAllowed" key that RoomInfoExtData and
    /// NewGameStartExtData use.
    /// </summary>
    public class BettingAllowedExtData
    {
        public const string Cmd = "BettingAllowed";

        public bool betAllowed;

        public BettingAllowedExtData(SFSObject dataObj)
        {
            this.betAllowed = dataObj.GetBoolSafe("betAllowed");
        }
    }
    /// <summary>
    /// Players' bets as three parallel string arrays, where element i of each describes one bet;
    /// amounts stay strings here rather than being parsed.
    /// </summary>
    public class PlayerBetsExtData
    {
        public const string Cmd = "PlayerBets";

        public string[] userName;
        public string[] userBetType;
        public string[] userBetAmt;

        public PlayerBetsExtData(SFSObject dataObj)
        {
            // Unlike the room list, no expected length is passed, so each of the three arrays is
            // read on its own.
            this.userName = dataObj.GetUtfStringArraySafe("userName");
            this.userBetType = dataObj.GetUtfStringArraySafe("userBetType");
            this.userBetAmt = dataObj.GetUtfStringArraySafe("userBetAmt");
        }
    }
    /// <summary>
    /// Server reply to a bet, with status and msg both kept as raw strings.
    /// </summary>
    public class PlaceBetExtData
    {
        public const string Cmd = "PlaceBet";

        public string status;
        public string msg;

        public PlaceBetExtData(SFSObject dataObj)
        {
            this.status = dataObj.GetUtfStringSafe("status");
            this.msg = dataObj.GetUtfStringSafe("msg");
        }

        /// <summary>
        /// Builds the outgoing bet request: betTypes and betAmounts go out as two string arrays
        /// under "betType" and "betAmt", paired by index. Entry i of each list must therefore
        /// describe the same bet. Amounts become strings through ToStringArray, the same string
        /// form in which incoming amounts arrive.
        /// </summary>
        public static SFSObject GetOutObj(List<string> betTypes, List<double> betMultipliers, List<double> betAmounts)
        {
            SFSObject outObj = new SFSObject();
            outObj.PutUtfStringArray("betType", betTypes.ToArray());
            outObj.PutUtfStringArray("betAmt", betAmounts.ToStringArray());
            return outObj;
        }
    }
    /// <summary>
    /// Winning numbers of a draw in a room, with the power ball held apart from the normal balls as
    /// in PrevSessDataExtData.
    /// </summary>
    public class WinningBallsInfoExtData
    {
        public const string Cmd = "WinningBallsInfo";

        public int[] winBalls;
        public int winPowBall;
        public string gameRoomName;

        public WinningBallsInfoExtData(SFSObject dataObj)
        {
            this.winBalls = dataObj.GetIntArraySafe("winBalls");
            this.winPowBall = dataObj.GetIntSafe("winPowBall");
            this.gameRoomName = dataObj.GetUtfStringSafe("gameRoomName");
        }
    }
}
