/*
 * Reads an AnteInfo message into the players' names and, parsed from strings to doubles, the ante
 * each of them had deducted.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class AnteInfoData
    {
        public const string Cmd = "AnteInfo";
        public string[] playersName;
        public double[] deductedAnte;

        public AnteInfoData(SFSObject dataObject)
        {
            playersName = dataObject.GetUtfStringArraySafe("playersName");
            deductedAnte = dataObject.GetUtfStringArraySafe("deductedAnte", playersName.Length).ParseToDouble();
        }
    }
}
