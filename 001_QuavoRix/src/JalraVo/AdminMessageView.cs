using UnityEngine;

namespace JalraVo
{
    /// <summary>
    /// One row of AdminMessageCollection's list, filled by its PopulateItem.
    /// </summary>
    public class AdminMessageView : MonoBehaviour
    {
        public AdminMessageCollection collection;
        public int index;
        public int id;
        public int senderId;
        public uString senderName;
        public uDateTime sendTime;
        public uString subject;
        public uString body;
        public uImage thumbnail;
        public uImage mainImage;
        public uBool readStatus;
    }
}
