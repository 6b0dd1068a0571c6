/*
 * Requests pages of the user's bet history. Activating the cash or chip panel picks the money
 * type, clears the list and asks for the first page, and GotoPage reuses that type. The reply
 * arrives through ServerConnection at MyBetColletion.
 */
using System.Diagnostics;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace QuavoRix {
  public class MyBetsCallManager : MonoBehaviour {
    [SerializeField] ServerConnection serverConnection;
    [SerializeField] MyBetColletion betColletion;
    public Panel chipPanel;
    public Panel cashPanel;
    private string moneyType;
    /// <summary>
    /// Static so that MyBetColletion can read the page size and current page when it sizes the page
    /// widget.
    /// </summary>
    internal static int noOfRec = 20, currPageNo = 0;

    private void OnEnable() {
      cashPanel.Activated += OpenMyCashBets;
      chipPanel.Activated += OpenMyChipBets;
    }

    private void OnDisable() {
      cashPanel.Activated -= OpenMyCashBets;
      chipPanel.Activated -= OpenMyChipBets;
    }

    public void OpenMyCashBets() {
      moneyType = "real_money";
      print("cash call" + new StackTrace());
      betColletion.ClearList();
      SendRequestForMyBets(0, noOfRec, moneyType);
    }

    public void OpenMyChipBets() {
      moneyType = "virtual_money";
      print("chip call" + new StackTrace());
      betColletion.ClearList();
      SendRequestForMyBets(0, noOfRec, moneyType);
    }

    /// <summary>
    /// Page numbers count from 0, so page 2 asks for 20 records starting at index 40.
    /// </summary>
    public void GotoPage(int p) {
      currPageNo = p;
      betColletion.ClearList();
      SendRequestForMyBets(p * noOfRec, noOfRec, moneyType);
    }

    public void SendRequestForMyBets(int startIndex, int totalNoOfRec, string moneyType) {
      SFSObject data = GetUserBetHistoryExtData.OutObject(moneyType, string.Empty, -1, startIndex, totalNoOfRec);
      serverConnection.SendMessageToServer("GetUserBetHistory", string.Empty, data);
    }
  }
}
