/*
 * Describes a tournament's details as thirty typed parameter objects, each built with a string key
 * equal to its field name, and registers all of them in the inherited parameters list. The
 * SFSObject given to the constructor goes straight to the HandlerModel base, and this class never
 * reads it itself. AddParameters fills the list in its own order, so code that walks the list sees
 * that order rather than the order of the field declarations.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace SFSHandlers
{
    public class TournamentInfoHandler : HandlerModel
    {
        /// <summary>
        /// Every parameter is a public field, so callers can reach it by name as well as through
        /// the parameters list.
        /// </summary>
        public StringParameter tournamentName = new StringParameter("tournamentName");
        public IntParameter doubleBuyInAllowed = new IntParameter("doubleBuyInAllowed");
        public StringParameter gameName = new StringParameter("gameName");
        public StringParameter moneyType = new StringParameter("moneyType");
        public StringParameter tournamentStatus = new StringParameter("tournamentStatus");
        public StringParameter tournamentImage = new StringParameter("tournamentImage");
        public StringParameter tournamentType = new StringParameter("tournamentType");
        public IntParameter rebuyIn = new IntParameter("rebuyIn");
        public IntParameter addOnAllowed = new IntParameter("addOnAllowed");
        public IntParameter addOnAmount = new IntParameter("addOnAmount");
        public IntParameter ticketCount = new IntParameter("ticketCount");
        public StringParameter enrolled = new StringParameter("enrolled");
        public DoubleParameter startingChips = new DoubleParameter("startingChips");
        public DoubleParameter buyIn = new DoubleParameter("buyIn");
        public DoubleParameter prizePool = new DoubleParameter("prizePool");
        public StringParameter tournamentStartTime = new StringParameter("tournamentStartTime");
        public StringParameter regStartTime = new StringParameter("regStartTime");
        public StringParameter regEndTime = new StringParameter("regEndTime");
        public IntParameter tournamentCancellationTime = new IntParameter("tournamentCancellationTime");
        public BoolParameter isRegistered = new BoolParameter("isRegistered");
        /// <summary>
        /// blindResult and prizeResult are single flags placed just before the level arrays
        /// (levelNo, ante, blind, timeGap) and the prize arrays (ranks, rates, amounts).
        /// </summary>
        public BoolParameter blindResult = new BoolParameter("blindResult");
        /// <summary>
        /// levelNo and ranks pass two extra flags, false and true, to their constructors. The other
        /// parameters give only the key, so they take whatever defaults those constructors have.
        /// </summary>
        public IntArrayParameter levelNo = new IntArrayParameter("levelNo", false, true);
        public DoubleArrayParameter ante = new DoubleArrayParameter("ante");
        public StringArrayParameter blind = new StringArrayParameter("blind");
        public IntArrayParameter timeGap = new IntArrayParameter("timeGap");
        public BoolParameter isCurrent = new BoolParameter("isCurrent");
        public BoolParameter prizeResult = new BoolParameter("prizeResult");
        public StringArrayParameter ranks = new StringArrayParameter("ranks", false, true);
        public FloatArrayParameter rates = new FloatArrayParameter("rates");
        public DoubleArrayParameter amounts = new DoubleArrayParameter("amounts");
        /// <summary>
        /// Passes dataObj to the base constructor and does nothing else.
        /// </summary>
        public TournamentInfoHandler(SFSObject dataObj) : base(dataObj) { }

        /// <summary>
        /// Only appends to the list and never clears it first, so each call adds all thirty entries
        /// again.
        /// </summary>
        public override void AddParameters()
        {
            parameters.Add(tournamentName);
            parameters.Add(doubleBuyInAllowed);
            parameters.Add(gameName);
            parameters.Add(moneyType);
            parameters.Add(tournamentStatus);
            parameters.Add(tournamentImage);
            parameters.Add(tournamentType);
            parameters.Add(rebuyIn);
            parameters.Add(addOnAllowed);
            parameters.Add(addOnAmount);
            parameters.Add(ticketCount);
            parameters.Add(enrolled);
            parameters.Add(startingChips);
            parameters.Add(buyIn);
            parameters.Add(prizePool);
            parameters.Add(tournamentStartTime);
            // tournamentCancellationTime goes in here, ahead of regStartTime and regEndTime,
            // although its field is declared after them. Its position in the list follows this
            // call order.
            parameters.Add(tournamentCancellationTime);
            parameters.Add(regStartTime);
            parameters.Add(regEndTime);
            parameters.Add(isRegistered);
            parameters.Add(blindResult);
            parameters.Add(levelNo);
            parameters.Add(ante);
            parameters.Add(blind);
            parameters.Add(timeGap);
            parameters.Add(isCurrent);
            parameters.Add(prizeResult);
            parameters.Add(ranks);
            parameters.Add(rates);
            parameters.Add(amounts);
        }

    }

}
