/*
 * Reads the dealer's username from a DealerInfo message; GameTable marks that seat's dealer
 * indicator.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class DealerInfoData
    {
        public const string Cmd = "DealerInfo";
        public string dealer;

        public DealerInfoData(SFSObject dataObject)
        {
            dealer = dataObject.GetUtfStringSafe("dealer");
        }
    }
}
