/*
 * Shows one tournament player row in a list. PopulateData casts the bound data to
 * TournamentPlayerData and passes each field through the properties below, which also work out the
 * highlight, the rank text, the table number and the playing flag. Button listeners are added on
 * enable and removed on disable, so a row that is enabled again does not get duplicate handlers. A
 * player click opens that user's profile, and a table click asks to join the table stored in
 * tableName.
 */
using Sfs2X.Entities.Data;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.UI;

public class TournamentPlayerItem : UICollectionItemViewBase
{
    public uBool    highlighted;
    public uString  username;
    public uImage   avatar;
    public uString  rank;
    public uNumber  amount;
    public uString  tableId;
    public uBool    isPlaying;
    public uNumber  wonAmount;
    public Button   playerButton;
    public Button   tableButton;
    public GlobalPokerRoomsManager roomsManager;

    public int userId   = -1;
    public int m_rank;
    public string m_tableName;

    void OnEnable()
    {
        base.OnEnable();
        if (playerButton != null)
        {
            playerButton.onClick.AddListener(OnPlayerButtonClick);
        }
        if(tableButton != null)
        {
            tableButton.onClick.AddListener(OnTableButtonClick);
        }
    }

    void OnDisable()
    {
        if (playerButton != null)
        {
            playerButton.onClick.RemoveListener(OnPlayerButtonClick);
        }
        if (tableButton != null)
        {
            tableButton.onClick.RemoveListener(OnTableButtonClick);
        }
    }

    public int Rank
    {
        get
        {
            return m_rank;
        }
        set
        {
            m_rank          = value;
            // A rank of zero or less shows "-" instead of a number, which is what the collection
            // sets before a tournament is live.
            rank.Value      = value > 0 ? value.ToString() : "-";
        }
    }

    public string Username
    {
        get
        {
            return username.Value;
        }
        set
        {
            username.Value  = value;
            // Marks the row of the signed-in user by comparing the name with UserStatics.username.
            highlighted.Value = value.Equals(UserStatics.username);
        }
    }

    public string avatarUrl
    {
        get
        {
            return avatar.url;
        }
        set
        {
            avatar.url = value;
        }
    }

    public string tableName
    {
        get
        {
            return m_tableName;
        }
        set
        {
            m_tableName     = value;

            //remove all the leading zero
            try
            {
                // Keeps the part after the first underscore and strips leading zeros down to one
                // digit: "T_007" gives "7" and "T_000" gives "0".
                StringBuilder sBuilder = new StringBuilder(value.Split('_')[1]);
                while (sBuilder.Length > 1 && sBuilder[0].Equals('0'))
                {
                    sBuilder.Remove(0, 1);
                }
                tableId.Value   = sBuilder.ToString();
            }
            catch
            {
                // A name without an underscore throws at index 1 and is shown as it stands, so the
                // empty string set after a tournament ends stays empty.
                tableId.Value   = value.ToString();
            }

            // An empty table name therefore clears the playing flag.
            isPlaying.Value = !string.IsNullOrEmpty(tableId.Value);
        }
    }

    public void OnPlayerButtonClick()
    {
        PlayerProfilePanel.ShowStatic(Username, 0);
    }

    public void OnTableButtonClick()
    {
        if(roomsManager != null)
        {
            // With a rooms manager, the table is launched in the tournament zone; otherwise a game
            // start is requested directly and marked as a tournament table.
            roomsManager.LaunchRoom(new ServerRoomLaunchRequest { roomName = tableName, zoneName = "Tp_Zn_Tournament" });
        }
        else
        {
            GameRoom.RequestGameStart(new TableRequestData { roomName = tableName, isTournamentTable = true });
        }
    }

    protected override void PopulateData()
    {
        TournamentPlayerData userData   = (TournamentPlayerData)data;
        Username                        = userData.username;
        // The data holds only the avatar path, which is appended to the base avatar URL.
        avatar.url                      = GameStatics.BaseURLAvatar + userData.avatar;
        Rank                            = userData.rank;
        amount.Value                    = userData.amount;
        tableName                       = userData.tableSfsRoomName;
        wonAmount.Value                 = userData.wonAmount;
    }
}
