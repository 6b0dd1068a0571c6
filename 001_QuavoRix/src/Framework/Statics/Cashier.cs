/*
 * Holds the balances as static state that one server reply fills. UpdateInfo raises
 * CashierUpdateStarted and sends the request. The reply goes to OnUpdateInfo and an error goes to
 * OnUpdateInfoFail. Both of these end by raising CashierUpdateFinished, so every start is paired
 * with a finish. The two main balances are ObservableVariable objects reached through the
 * properties, and the other balances are plain fields. The change events are raised only after
 * every field has been written, so a listener reading any balance sees the new reply.
 */
using System;
using Sfs2X.Entities.Data;

/// <summary>
/// The user's balances. availableCashBalance and chipBalance are the Values of AvailableCashBalance
/// and ChipBalance. UpdateInfo asks the server ("UserCashierInfo") for all of them, through SFS or, in a window
/// without it, through the ServerConnection that joined a room.
/// </summary>
public static class Cashier
{
    public static readonly ObservableVariable<double> AvailableCashBalance = new ObservableVariable<double>();
    public static readonly ObservableVariable<double> ChipBalance = new ObservableVariable<double>();

    public static double availableCashBalance { get { return AvailableCashBalance.Value; } set { AvailableCashBalance.Value = value; } }
    public static double chipBalance { get { return ChipBalance.Value; } set { ChipBalance.Value = value; } }

    public static double totalCashBalance;
    public static double pendingCashBalance;
    public static double goldBalalnce;
    public static double ticketBalance;
    public static int xp;

    // Whole-number forms sent with a rebuy.
    public static long cashBalance { get { return (long)totalCashBalance; } }
    /// <summary>
    /// The casts truncate toward zero; for example, 1234.99 becomes 1234.
    /// </summary>
    public static long userRealMoney { get { return (long)availableCashBalance; } }
    public static long userVirtualMoney { get { return (long)chipBalance; } }

    public static event Action CashierUpdateStarted;
    public static event Action CashierUpdateFinished;
    // Raised with "cash" / "chips" when that balance changed on an update.
    public static event Action<string> onCashBalanceUpdated;
    public static event Action<string> onChipBalanceUpdated;

    public static void UpdateInfo()
    {
        if (CashierUpdateStarted != null)
            CashierUpdateStarted();

        SFSObject dataObject = new SFSObject();
        dataObject.PutInt("user_id", UserStatics.id);
        // SFS is used when it is connected. Otherwise the first ServerConnection with a joined
        // room carries the request. If none is found, the request still goes to SFS.CallExtension.
        ServerConnection connection = SFS.connectedToServer ? null
            : Array.Find(UnityEngine.Object.FindObjectsOfType<ServerConnection>(), c => c.currentRooms.Count > 0);
        if (connection != null)
            connection.SendMessageToServerAwaited("UserCashierInfo", connection.lastJoinedRoom, dataObject, OnUpdateInfo, OnUpdateInfoFail);
        else
            SFS.CallExtension("UserCashierInfo", dataObject, OnUpdateInfo, OnUpdateInfoFail);
    }

    static void OnUpdateInfo(SFSObject dataObject)
    {
        // The old values are kept so that the change events below fire only when this reply
        // actually changed a balance.
        double cash = availableCashBalance;
        double chips = chipBalance;

        availableCashBalance = dataObject.GetDouble("availableAmount");
        chipBalance = dataObject.GetDouble("chipsAmount");
        totalCashBalance = dataObject.GetDouble("totalAmount");
        pendingCashBalance = dataObject.GetDouble("pendingAmount");
        goldBalalnce = dataObject.GetDouble("goldBalance");
        ticketBalance = dataObject.GetDouble("ticket");
        xp = dataObject.GetInt("XP");

        // This is an exact double comparison; for example, 100 before and 100 after raises
        // nothing.
        if (cash != availableCashBalance && onCashBalanceUpdated != null)
            onCashBalanceUpdated("cash");
        if (chips != chipBalance && onChipBalanceUpdated != null)
            onChipBalanceUpdated("chips");
        if (CashierUpdateFinished != null)
            CashierUpdateFinished();
    }

    static void OnUpdateInfoFail(string error)
    {
        Logs.Add.Info("Cashier update failed: " + error);
        // Raised on failure too, so anything waiting on the update is released while the balances
        // keep their old values.
        if (CashierUpdateFinished != null)
            CashierUpdateFinished();
    }
}
