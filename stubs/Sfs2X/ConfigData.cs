// Stand-in for the SmartFoxServer client API: connection settings.
namespace Sfs2X.Util
{
	public class ConfigData
	{
		public string Host = "127.0.0.1";
		public int Port = 9933;
		public int HttpPort;
		public int HttpsPort;
		public string Zone;
	}
}
