/*
 * Holds the message models for the game's server extension. Each class names its command in Cmd,
 * and most copy a received SFSObject into plain fields in the constructor, reading through getters
 * such as GetIntSafe. Several also offer a static method that packs request parameters into a new
 * SFSObject under the keys the server expects. List replies are parallel arrays, where one array
 * is usually read first and its Length passed to the reads that follow. Most money amounts arrive
 * as text and are turned into doubles with ParseToDouble.
 */
namespace QuavoRix
{
    using static SFSExt;
    using static Extensions;
    using static CollectionExt;

    /// <summary>
    /// Result of one stage: the winning balls and pow ball, plus one row per winner across
    /// winnerName, wonBetType, wonBetAmt and winnerNationalityFlag.
    /// </summary>
    public class WinnerInfoExtData
    {
        public const string Cmd = "WinnerInfo";

        public int stageNo;
        public int linkStageNo;
        public string sfsRoomName;

        public int[] winBalls;
        public int winPowBall;

        public string[] winnerName;
        public string[] wonBetType;
        public double[] wonBetAmt;
        public string[] winnerNationalityFlag;

        public WinnerInfoExtData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            this.stageNo = dataObj.GetIntSafe("stageNo");
            this.linkStageNo = dataObj.GetIntSafe("linkStageNo");
            this.sfsRoomName = dataObj.GetUtfStringSafe("sfsRoomName");
            this.winBalls = dataObj.GetIntArraySafe("winBalls");
            this.winPowBall = dataObj.GetIntSafe("winPowBall");
            this.winnerName = dataObj.GetUtfStringArraySafe("winnerName");
            // winnerName must be read first because its Length is passed to each of the three
            // reads that follow.
            this.wonBetType = dataObj.GetUtfStringArraySafe("wonBetType", winnerName.Length);
            // The amounts arrive as a string array and ParseToDouble turns them into a double
            // array.
            this.wonBetAmt = dataObj.GetUtfStringArraySafe("wonBetAmt", winnerName.Length).ParseToDouble();
            this.winnerNationalityFlag = dataObj.GetUtfStringArraySafe("winnerNationalityFlag", winnerName.Length);
        }
    }

    /// <summary>
    /// A page of past stage results; stageNoInfo, normalBallInfo and quavoRixInfo are read
    /// independently, with no length passed between them.
    /// </summary>
    public class StageHistoryExtData
    {
        public const string Cmd = "StageHistory";

        public bool status;
        public int noOfRec;
        public int[] stageNoInfo;
        public string[] normalBallInfo;
        public int[] quavoRixInfo;

        public StageHistoryExtData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            status = dataObj.GetBoolSafe("status");
            noOfRec = dataObj.GetIntSafe("noOfRec");
            stageNoInfo = dataObj.GetIntArraySafe("stageNoInfo");
            normalBallInfo = dataObj.GetUtfStringArraySafe("normalBallInfo");
            quavoRixInfo = dataObj.GetIntArraySafe("quavoRixInfo");
        }

        /// <summary>
        /// The default stageNo of -1 asks for a page of records, and any value of 0 or more asks
        /// for that one stage and drops the paging arguments. For example, OutObject(0, 20) sends
        /// isParticular false, recStartIdx 0 and recOnPage 20, while OutObject(0, 20, 57) sends
        /// isParticular true and only stageNo 57.
        /// </summary>
        public static Sfs2X.Entities.Data.SFSObject OutObject(int recStartIdx, int recOnPage, int stageNo = -1)
        {
            Sfs2X.Entities.Data.SFSObject outObj = new Sfs2X.Entities.Data.SFSObject();

            // For integers, stageNo > -1 and stageNo >= 0 are the same test, so this flag always
            // agrees with the branch below.
            outObj.PutBool("isParticular", stageNo > -1);

            if (stageNo >= 0)
            {
                outObj.PutInt("stageNo", stageNo);
            }
            else
            {
                outObj.PutInt("recStartIdx", recStartIdx);
                outObj.PutInt("recOnPage", recOnPage);
            }

            return outObj;
        }
    }

    /// <summary>
    /// One row per bet of the user; stageNo is read first and its Length is passed to every other
    /// array read.
    /// </summary>
    public class GetUserBetHistoryExtData
    {
        public const string Cmd = "GetUserBetHistory";

        public bool status;
        public string msg;
        public int noOfRec;
        public string[] gameName;
        public short[] gameType;
        public int[] stageNo;
        public string[] betType;
        public double[] betAmt;
        public string[] betTime;
        public double[] betMul;
        public double[] possibleWinAmt;
        public double[] winAmt;
        public string[] userBetResult;
        public double[] currBal;

        public GetUserBetHistoryExtData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            status = dataObj.GetBoolSafe("status");
            msg = dataObj.GetUtfStringSafe("msg");
            noOfRec = dataObj.GetIntSafe("noOfRec");
            stageNo = dataObj.GetIntArraySafe("stageNo");
            gameName = dataObj.GetUtfStringArraySafe("gameName", stageNo.Length);
            gameType = dataObj.GetShortArraySafe("gameType", stageNo.Length);
            betType = dataObj.GetUtfStringArraySafe("betType", stageNo.Length);
            // Amounts, multipliers, possible wins, wins and balances arrive as strings and are
            // converted with ParseToDouble.
            betAmt = dataObj.GetUtfStringArraySafe("betAmt",
                stageNo.Length).ParseToDouble();

            betTime = dataObj.GetUtfStringArraySafe("betTime", stageNo.Length);
            betMul = dataObj.GetUtfStringArraySafe("betMul",
                stageNo.Length).ParseToDouble();

            possibleWinAmt = dataObj.GetUtfStringArraySafe("possibleWinAmt",
                stageNo.Length).ParseToDouble();

            winAmt = dataObj.GetUtfStringArraySafe("winAmt",
                stageNo.Length).ParseToDouble();

            userBetResult = dataObj.GetUtfStringArraySafe("userBetResult", stageNo.Length);
            currBal = dataObj.GetUtfStringArraySafe("currBal",
                stageNo.Length).ParseToDouble();
        }

        /// <summary>
        /// moneyType, recStartIdx and totalNoRecs are always sent; roomName is sent only when it is
        /// non-empty, and stageNo only when it is 0 or more. With an empty roomName and stageNo -1
        /// the object holds just those three keys.
        /// </summary>
        public static Sfs2X.Entities.Data.SFSObject OutObject(string moneyType,
            string roomName, int stageNo, int recStartIdx, int totalNoRecs)
        {
            Sfs2X.Entities.Data.SFSObject outDataObj =
                new Sfs2X.Entities.Data.SFSObject();

            outDataObj.PutUtfString("moneyType", moneyType);

            if (!string.IsNullOrEmpty(roomName))
            {
                outDataObj.PutUtfString("roomName", roomName);
            }

            if (stageNo >= 0)
            {
                outDataObj.PutInt("stageNo", stageNo);
            }

            outDataObj.PutInt("recStartIdx", recStartIdx);
            outDataObj.PutInt("totalNoRecs", totalNoRecs);

            return outDataObj;
        }
    }

    /// <summary>
    /// Bet summary per stage; its amounts stay as strings, and no array length is passed between
    /// the reads.
    /// </summary>
    public class BetHistoryExtData
    {
        public const string Cmd = "BetHistory";

        public bool status;
        public string msg;
        public int noOfRec;
        public int[] stageNoInfo;
        public int[] linkStageNoInfo;
        public string[] wonAmt;
        public string[] userBetType;
        public string[] userBetAmt;

        public BetHistoryExtData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            status = dataObj.GetBoolSafe("status");
            msg = dataObj.GetUtfStringSafe("msg");
            noOfRec = dataObj.GetIntSafe("noOfRec");
            stageNoInfo = dataObj.GetIntArraySafe("stageNoInfo");
            linkStageNoInfo = dataObj.GetIntArraySafe("linkStageNoInfo");
            wonAmt = dataObj.GetUtfStringArraySafe("wonAmt");
            userBetType = dataObj.GetUtfStringArraySafe("userBetType");
            userBetAmt = dataObj.GetUtfStringArraySafe("userBetAmt");
        }

        public static Sfs2X.Entities.Data.SFSObject OutObject(int recStartIdx, int totalNoRecs, int stageNo = -1)
        {
            Sfs2X.Entities.Data.SFSObject outObj =
                new Sfs2X.Entities.Data.SFSObject();

            outObj.PutInt("recStartIdx", recStartIdx);
            // recStartIdx is written under both recStartIdx and pageNo, and stageNo is always
            // sent, as -1 when the caller gives none.
            outObj.PutInt("pageNo", recStartIdx);
            outObj.PutInt("totalNoRecs", totalNoRecs);
            outObj.PutInt("stageNo", stageNo);
            return outObj;
        }
    }

    /// <summary>
    /// Bet rows across games; gameName is read first and its Length is passed to each of the other
    /// eight array reads.
    /// </summary>
    public class CompleteBetHistoryExtData
    {
        public const string Cmd = "CompleteBetHistory";

        public bool status;
        /// <summary>
        /// Here msg is a bool read with GetBoolSafe, while the other reply types that carry msg
        /// hold it as a string.
        /// </summary>
        public bool msg;
        public int noOfRec;
        public string[] gameName;
        public short[] gameType;
        public string[] gameLogo;
        public int[] stageNo;
        public int[] linkStageNo;
        public string[] userBetType;
        public double[] userBetAmt;
        public double[] winAmt;
        public string[] userBetResult;

        public CompleteBetHistoryExtData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            msg = dataObject.GetBoolSafe("msg");
            noOfRec = dataObject.GetIntSafe("noOfRec");
            gameName = dataObject.GetUtfStringArraySafe("gameName");
            gameType = dataObject.GetShortArraySafe("gameType", gameName.Length);
            gameLogo = dataObject.GetUtfStringArraySafe("gameLogo", gameName.Length);
            stageNo = dataObject.GetIntArraySafe("stageNo", gameName.Length);
            linkStageNo = dataObject.GetIntArraySafe("linkStageNo", gameName.Length);
            userBetType = dataObject.GetUtfStringArraySafe("userBetType", gameName.Length);
            userBetAmt = dataObject.GetUtfStringArraySafe("userBetAmt",
                gameName.Length).ParseToDouble();

            winAmt = dataObject.GetUtfStringArraySafe("winAmt",
                gameName.Length).ParseToDouble();

            userBetResult = dataObject.GetUtfStringArraySafe("userBetResult", gameName.Length);
        }

        /// <summary>
        /// Sends all three parameters on every call, with moneyType as a UTF string.
        /// </summary>
        public static Sfs2X.Entities.Data.SFSObject OutObject(int recStartIdx, int totalNoRecs, string moneyType)
        {
            Sfs2X.Entities.Data.SFSObject outDatObj = new Sfs2X.Entities.Data.SFSObject();

            outDatObj.PutInt("recStartIdx", recStartIdx);
            outDatObj.PutInt("totalNoRecs", totalNoRecs);
            outDatObj.PutUtfString("moneyType", moneyType);

            return outDatObj;
        }
    }

    /// <summary>
    /// One link-stage draw: its balls, pow ball and result time as sent, with no array lengths tied
    /// together.
    /// </summary>
    public class LinkWinningBallInfoExtData
    {
        public const string Cmd = "LinkWinningBallInfo";

        public int linkStageNo;
        public int winPowBall;
        public int[] winBalls;
        public string resultTime;
        public LinkWinningBallInfoExtData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            linkStageNo = dataObj.GetIntSafe("linkStageNo");
            winPowBall = dataObj.GetIntSafe("winPowBall");
            winBalls = dataObj.GetIntArraySafe("winBalls");
            resultTime = dataObj.GetUtfStringSafe("resultTime");
        }
    }

    /// <summary>
    /// One row per earlier stage across all arrays; stageNo is read first and its Length is passed
    /// to each later read.
    /// </summary>
    public class PreviousWinnerInfoExtData
    {
        public const string Cmd = "PreviousWinnerInfo";

        public bool status;
        public string msg;

        public int[] stageNo;
        public int[] linkStageNo;

        public string[] winnerName;
        public string[] winnerNatFlag;
        public string[] wonBetType;
        public double[] wonBetAmt;

        /// <summary>
        /// One string per row here, whereas WinnerInfoExtData holds its winning balls as an int
        /// array.
        /// </summary>
        public string[] winBalls;
        public int[] winPowBall;

        public PreviousWinnerInfoExtData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            status = dataObj.GetBoolSafe("status");
            msg = dataObj.GetUtfStringSafe("msg");
            stageNo = dataObj.GetIntArraySafe("stageNo");
            linkStageNo = dataObj.GetIntArraySafe("linkStageNo", stageNo.Length);
            winnerName = dataObj.GetUtfStringArraySafe("winnerName", stageNo.Length);
            winnerNatFlag = dataObj.GetUtfStringArraySafe("winnerNatFlag", stageNo.Length);
            wonBetType = dataObj.GetUtfStringArraySafe("wonBetType", stageNo.Length);
            wonBetAmt = dataObj.GetUtfStringArraySafe("wonBetAmt", stageNo.Length).ParseToDouble();
            winBalls = dataObj.GetUtfStringArraySafe("winBalls", stageNo.Length); //no need to slpit in comma
            winPowBall = dataObj.GetIntArraySafe("winPowBall", stageNo.Length);
        }
    }

    /// <summary>
    /// Winners of one requested stage; winnerName's Length is passed to the bet type and amount
    /// reads, and OutObject builds the request from stageNo alone.
    /// </summary>
    public class StageWinnerHistoryExtData
    {
        public const string Cmd = "StageWinnerHistory";

        public bool status;
        public string msg;

        public int stageNo;
        public int[] winBalls;
        public int winPowBall;

        public string[] winnerName;
        public string[] wonBetType;
        public double[] wonBetAmt;

        public StageWinnerHistoryExtData(Sfs2X.Entities.Data.SFSObject dataObj)
        {
            status = dataObj.GetBoolSafe("status");
            msg = dataObj.GetUtfStringSafe("msg");
            stageNo = dataObj.GetIntSafe("stageNo");
            winBalls = dataObj.GetIntArraySafe("winBalls");
            winPowBall = dataObj.GetIntSafe("winPowBall");
            winnerName = dataObj.GetUtfStringArraySafe("winnerName");
            wonBetType = dataObj.GetUtfStringArraySafe("wonBetType", winnerName.Length);
            wonBetAmt = dataObj.GetUtfStringArraySafe("wonBetAmt",
                winnerName.Length).ParseToDouble();
        }

        public static Sfs2X.Entities.Data.SFSObject OutObject(int stageNo)
        {
            Sfs2X.Entities.Data.SFSObject outDatObj = new Sfs2X.Entities.Data.SFSObject();

            outDatObj.PutInt("stageNo", stageNo);

            return outDatObj;
        }
    }

    /// <summary>
    /// Only a list of logo strings, read with no length argument.
    /// </summary>
    public class LogoImageExtData
    {
        public const string Cmd = "LogoImage";

        public string[] gameLogo;

        public LogoImageExtData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
            this.gameLogo = dataObject.GetUtfStringArraySafe("gameLogo");
        }
    }

    /// <summary>
    /// Both commissions start at 0 and are then replaced by values parsed from strings through
    /// ParseToDouble, which is given 0 as its argument.
    /// </summary>
    public class GetAgentCommExtData
    {
        public const string Cmd = "GetAgentComm";

        public double agentRealComm = 0;
        public double agentVirtualComm = 0;

        public GetAgentCommExtData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
            this.agentRealComm = dataObject.GetUtfStringSafe("agentRealComm").ParseToDouble(0);
            this.agentVirtualComm = dataObject.GetUtfStringSafe("agentVirtualComm").ParseToDouble(0);
        }
    }

    /// <summary>
    /// Reads no reply fields; the static GetDataObject builds the request, a single moneyType byte
    /// set to 0.
    /// </summary>
    public class AgentCommTransferExtData
    {
        public const string Cmd = "AgentCommTransfer";

        public AgentCommTransferExtData() { }

        public static Sfs2X.Entities.Data.SFSObject GetDataObject()
        {
            Sfs2X.Entities.Data.SFSObject outDataObj =
                new Sfs2X.Entities.Data.SFSObject();

            outDataObj.PutByte("moneyType", 0);

            return outDataObj;
        }
    }
}
