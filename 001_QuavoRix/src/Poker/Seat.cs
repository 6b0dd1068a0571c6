using UnityEngine;

namespace Poker
{
	/// <summary>
	/// One place at the table and the player sitting there; its seat components show that player.
	/// </summary>
	public class Seat : MonoBehaviour
	{
		public uString username;
		public uBool isMine;
		public uEnum<SeatStatus, uEnumCond<SeatStatus>> status;
		public uNumber balance;
		public uEnum<AvatarCategory, uEnumCond<AvatarCategory>> avatarCategory;

		/// <summary>Shows the player of data (null: an empty place).</summary>
		public void SetData(SeatData data)
		{
			string last = username.Value;
			username.Value = data == null ? string.Empty : data.username;
			bool empty = string.IsNullOrEmpty(username.Value);
			isMine.Value = !empty && GameStatics.CompareUsernames(username.Value, UserStatics.username);
			status.value = empty ? SeatStatus.Empty : data.isPlayer ? SeatStatus.Player : SeatStatus.Waiting;
			balance.Value = empty ? 0 : data.balance;
			avatarCategory.value = !empty && data.avatar.ToLower().Contains("female") ? AvatarCategory.Female : AvatarCategory.Male;
			if (last != username.Value)
				foreach (var c in GetComponentsInChildren<SeatComponent>(true)) c.OnTargetSeatChanged();
		}
	}
}
