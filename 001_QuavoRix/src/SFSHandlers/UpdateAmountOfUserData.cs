/*
 * Reads an UpdateAmountOfUser message: player names and, at the same index, their new amounts
 * parsed from strings to doubles.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class UpdateAmountOfUserData
    {
        public const string Cmd = "UpdateAmountOfUser";
        public string[] playerNames;
        public double[] playersAmount;

        public UpdateAmountOfUserData(SFSObject dataObject)
        {
            playerNames = dataObject.GetUtfStringArraySafe("playerNames");
            playersAmount = dataObject.GetUtfStringArraySafe("playersAmount", playerNames.Length).ParseToDouble();
        }
    }
}
