using UnityEngine;

/// <summary>
/// One row of UserMessageCollection's list, filled by its PopulateItem.
/// </summary>
public class UserMessageView : MonoBehaviour
{
    public UserMessageCollection collection;
    public int index;
    public uBool readStatus;
    public uString sender;
    public uString message;
    public uImage avatar;
    public uDateTime sendTime;
}
