/*
 * Fills one message cell: it copies row id, title, sender and creation time into bound UI values,
 * and the button opens the shared details panel with the same item.
 */
namespace QuavoRix
{
    using static Extensions;
    using UnityEngine;
    using UnityEngine.UI;

    public class CustomerCenterCell : UICollectionItemViewBase
    {
        public CustomerMsgDetailsPanel detailsPanel;
        public uNumber number;
        public uString msgTitle;
        public uString posted;
        public uDateTime dateTime;
        public Button btn;

        protected override void PopulateData()
        {
            // The cast requires the base class's data to be an AdminMessageData; any other type
            // throws InvalidCastException.
            var data = (AdminMessageData)this.data;

            this.btn.onClick.AddListener(() =>
            {
                this.detailsPanel.OpenMsgDetailsPanel(data);
            });

            this.number.Value = data.messageRowId;
            this.msgTitle.Value = data.messageTitle;
            this.posted.Value = data.senderName;
            this.dateTime.Value = data.messageCreationTime;
        }
    }
}
