/*
 * Shows one admin message in full: it copies row id, title, sender, creation time and body text
 * into bound UI values, then activates the panel so it appears already filled.
 */
namespace QuavoRix
{
    using UnityEngine;

    public class CustomerMsgDetailsPanel : MonoBehaviour
    {
        public Panel detailsPanel;
        public uNumber number;
        public uString msgTitle;
        public uString posted;
        public uDateTime dateTime;
        public uString msgDetails;
        public uImage mainImage;

        public void OpenMsgDetailsPanel(AdminMessageData data)
        {
            this.number.Value = data.messageRowId;
            this.msgTitle.Value = data.messageTitle;
            this.posted.Value = data.senderName;
            this.dateTime.Value = data.messageCreationTime;
            this.msgDetails.Value = data.messageText;
            this.detailsPanel.Activate();
        }
    }
}
