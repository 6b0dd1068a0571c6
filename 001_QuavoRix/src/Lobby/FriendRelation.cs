namespace GameStructs
{
    /// <summary>
    /// A player's relation to another, as the server's request status numbers (FriendItem.UpdateButtons):
    /// -1 request sent, 0 request waiting for this player's answer, 1 friends, 2 not friends, 3 blocked by this player.
    /// </summary>
    public enum FriendRelation
    {
        Unknown = -2,
        RequestSent = -1,
        RequestPending = 0,
        RequestRecieved = 0,
        Friends = 1,
        NotFriends = 2,
        BlockedHere = 3,
        BlockedThere = 4
    }
}
