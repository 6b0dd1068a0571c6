using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a list of messages, the unread count and the load state. Each update redraws
/// messagesList: one row per message, filled by the subclass in PopulateItem.
/// </summary>
public abstract class MessageCollectionBase : MonoBehaviour
{
    public List<MessageDataBase> messages = new List<MessageDataBase>();
    public uNumber unreadCount;
    public uBool isLoading;
    public string status;
    public UIList messagesList;

    public virtual void GetMessages() {
    }

    public abstract void PopulateItem(Transform t, int msgIndex);

    /// <summary>
    /// Removes the message and renumbers the ones after it.
    /// </summary>
    public virtual void DeleteMsg(int msgIndex) {
        messages.RemoveAt(msgIndex);
        for (int i = msgIndex; i < messages.Count; i++) {
            messages[i].index = i;
        }
        FireCollectionUpdated();
    }

    public void FireCollectionUpdated() {
        if (messagesList == null) return;
        messagesList.ClearItems();
        for (int i = 0; i < messages.Count; i++) {
            PopulateItem(messagesList.AddNewItem().transform, i);
        }
    }
}
