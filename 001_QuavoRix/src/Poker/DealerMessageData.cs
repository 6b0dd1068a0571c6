namespace Poker
{
	/// <summary>
	/// A dealer's message: the localized format (msgFormatFallback when the key is missing) filled with the arguments.
	/// </summary>
	public class DealerMessageData : UICollectionItemDataBase
	{
		public string msgFormatKey;
		public string msgFormatFallback;
		public string[] msgArgsKey;

		public override string GetDumpString()
		{
			return Localization.GetStringFormat(msgFormatKey, msgFormatFallback, msgArgsKey).Trim();
		}
	}
}
