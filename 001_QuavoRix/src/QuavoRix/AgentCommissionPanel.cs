/*
 * Moves an agent's commission into their balance in two server round trips. A click on
 * withdrawButton sends "GetAgentComm". A positive amount is stored in commissionAmount and shown
 * in a confirm popup, whose yes button sends "AgentCommTransfer". Each request registers a named
 * process with loadingIndicator ("getAmt", then "transferAmt"), and its success or failure handler
 * removes it. Failures show the error key as a localized popup.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix
{
    public class AgentCommissionPanel : MonoBehaviour
    {
        public ServerConnection serverConnection;
        public LoadingIndicator loadingIndicator;

        public uBool isQualified;
        public uNumber commissionAmount;

        public Button withdrawButton;

        private void OnEnable() {
            // isQualified is refreshed from the static agent flag each time the panel is enabled.
            isQualified.Value = UserStatics.isAgentsUser;
            // The listener is added here and removed in OnDisable, so re-enabling the panel does
            // not stack handlers.
            withdrawButton.onClick.AddListener(OnTransferButtonClick);
        }

        private void OnDisable() {
            withdrawButton.onClick.RemoveListener(OnTransferButtonClick);
        }

        void OnTransferButtonClick() {
            serverConnection.SendMessageToServerAwaited("GetAgentComm", string.Empty, new SFSObject(), OnGetCommission, OnGetCommissionFail);
            loadingIndicator.AddProccess("getAmt");
        }

        void OnGetCommission(SFSObject obj) {
            GetAgentCommExtData getAgentCommExtData = new GetAgentCommExtData(obj);
            // A zero or negative amount goes through the failure handler with the
            // "no_withdraw_amount_available" key. That handler removes "getAmt" and shows an error
            // instead of a confirmation.
            if (getAgentCommExtData.agentRealComm <= 0) {
                OnGetCommissionFail("no_withdraw_amount_available");
                return;
            }
            loadingIndicator.RemoveProccess("getAmt");
            commissionAmount.Value = getAgentCommExtData.agentRealComm;

            // The amount is formatted and colored (1, 0.55, 0) inside the message. Yes goes to
            // OnWithdrawBtnClick, and no only dismisses the popup.
            Popup.Show(Localization.GetString("are_you_sure", "Are you sure?"), Localization.GetStringFormat("commission_withdraw_msg", "Are you sure want to transfer {0} to your balance?", getAgentCommExtData.agentRealComm.ToFormattedString().WithColorTag(new Color(1, 0.55f, 0))), Localization.CommonStrings.yes, OnWithdrawBtnClick, Localization.CommonStrings.no, Popup.Dismiss);
        }

        void OnGetCommissionFail(string error) {
            loadingIndicator.RemoveProccess("getAmt");
            withdrawButton.interactable = true;
            Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error), Localization.CommonStrings.ok, Popup.Dismiss);
        }

        void OnWithdrawBtnClick() {
            Popup.Dismiss();
            serverConnection.SendMessageToServerAwaited("AgentCommTransfer", string.Empty, AgentCommTransferExtData.GetDataObject(), OnWithdrawCommission, OnWithdrawCommissionFail);
            loadingIndicator.AddProccess("transferAmt");
        }

        void OnWithdrawCommission(SFSObject obj) {
            loadingIndicator.RemoveProccess("transferAmt");
            Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("amount_transferred"), Localization.CommonStrings.ok, Popup.Dismiss);
        }

        void OnWithdrawCommissionFail(string error) {
            loadingIndicator.RemoveProccess("transferAmt");
            withdrawButton.interactable = true;
            Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error), Localization.CommonStrings.ok, Popup.Dismiss);
        }
    }
}
