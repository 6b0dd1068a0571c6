// Stand-in for the SmartFoxServer client API: connection settings.
namespace Sfs2X.Util
{
	public class ConfigData
	{
		public string Host;
		public int Port;
		public int HttpPort;
		public int HttpsPort;
		public string Zone;
	}
}
