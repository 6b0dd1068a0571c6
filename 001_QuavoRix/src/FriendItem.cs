/*
 * Displays one friend entry in a Unity list. Populate takes a FriendData record, or null, and
 * copies its fields into UI-bound wrappers whose setters refresh the text, avatar, date and
 * relation visuals as each value is assigned. Button listeners are added in OnEnable, removed in
 * OnDisable, and each click is re-raised as a static event that carries the clicked row, so one
 * listener elsewhere can serve every row. UpdateButtons reads requestStatus, which Populate must
 * set first, to choose which action buttons show. uEnum_FriendRelation shows the object group for
 * one relation, and FriendData is the plain record a server reply is turned into.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GameStructs;

public class FriendItem : MonoBehaviour
{

    #region Events
    /// <summary>
    /// The events are static so one subscriber handles clicks from every row; each event passes the
    /// row that raised it, from which userId, username or requestId can be read.
    /// </summary>
    public static event Action<FriendItem> onAddFriendClicked;
    public static event Action<FriendItem> onRemoveFriendClicked;
    public static event Action<FriendItem> onBlockFriendClicked;
    public static event Action<FriendItem> onUnblockFriendClicked;
    public static event Action<FriendItem> onJoinFriendClicked;
    public static event Action<FriendItem> onAcceptfriendClicked;
    public static event Action<FriendItem> onRejectfriendClicked;
    #endregion

    /// <summary>
    /// Holds the record last passed to Populate, so Duplicate can fill another row from it and
    /// PopulateNullData can read it.
    /// </summary>
    FriendData data;

    public int              userId = 0;
    public uString          username;
    public uString          level;
    public uBool            isOnline;
    public Image            avatarImg;
    
    public uString          country;
    public uImage           countryFlag;

    /// <summary>
    /// PopulateData sets this from the online flag, not from FriendData.isActive.
    /// </summary>
    public bool             isActive;
    public int              requestId;
    public uEnum_FriendRelation    relation;
    public Toggle           selectionToggle;

    /// <summary>
    /// These objects are shown when a record is present and hidden for null data; onDataNullObjects
    /// works the other way round, so a row can show a placeholder.
    /// </summary>
    public GameObject[]     onDataObjects;
    public GameObject[]     onDataNullObjects;
    public DateTimeText     sinceDateDTText;
    [SerializeField]
    string m_sinceDate;
    /// <summary>
    /// Setting this also passes the value to sinceDateDTText as its GMT string, when that text is
    /// assigned.
    /// </summary>
    public string sinceDate {
        get { return m_sinceDate; }
        set
        {
            m_sinceDate = value;
            if (sinceDateDTText != null)
                sinceDateDTText.gmtString = value;
        }
    }

    public string m_currentGame;
    /// <summary>
    /// Assigning a value refreshes the status line. An empty or null game gives the localized Lobby
    /// text and a join button that can't be pressed; any other value gives the Playing text, a
    /// space and the game name, with join enabled, so "Poker" yields Playing followed by " Poker".
    /// The screen changes only when currentGameText is assigned, but the value is always stored.
    /// </summary>
    public string currentGame
    {
        get { return m_currentGame; }
        set
        {
            m_currentGame = value;
            if (currentGameText != null) {
                if (string.IsNullOrEmpty(m_currentGame)) {
                    currentStatus.Value = Localization.GetString("lobby", "Lobby");

                    if (Joinbutton != null)
                    {
                        Joinbutton.interactable = false;
                    }
                }
                else {
                    currentStatus.Value = Localization.GetString("playing", "Playing") + " " + m_currentGame;

                    if (Joinbutton != null)
                    {
                        Joinbutton.interactable = true;
                    }
                }

                if(currentGameText != null)
                    currentGameText.text = currentStatus.Value;
            }
        }
    }
    public Text currentGameText;
    public uString currentStatus;

    int _requestStatus = 0;
    /// <summary>
    /// Raw relation code; UpdateButtons compares it against FriendRelation values cast to int.
    /// </summary>
    public int requestStatus
    {
        get { return _requestStatus; }
        set { _requestStatus = value;}
    }

    string _avatarUrl;
    /// <summary>
    /// Setting starts a download of BaseURLAvatar plus this value into avatarImg. An empty value or
    /// a missing image skips the download, and any exception thrown while starting it is logged
    /// instead of reaching the caller, so Populate keeps going.
    /// </summary>
    public string avatarUrl
    {
        get { return _avatarUrl; }
        set {
            _avatarUrl = value;

            try
            {
                print(_avatarUrl);

                if (avatarImg != null && !string.IsNullOrEmpty(_avatarUrl))
                {
                    new Download.Image(GameStatics.BaseURLAvatar + _avatarUrl, avatarImg);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
            
        }
    }


    public Button AddButton;
    public Button RemoveButton;
    public Button BlockButton;
    public Button UnblockButton;
    public Button Joinbutton;
    public Button AcceptButton;
    public Button RejectButton;
    public Button             profileButton;
    public GameObject PendingIndicator;

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so disabling and re-enabling a row does
    /// not stack duplicate handlers; a button left unassigned is skipped.
    /// </summary>
    private void OnEnable()
    {
        if (AddButton != null) AddButton.onClick.AddListener(Add);
        if (RemoveButton != null) RemoveButton.onClick.AddListener(Remove);
        if (BlockButton != null) BlockButton.onClick.AddListener(Block);
        if (UnblockButton != null) UnblockButton.onClick.AddListener(Unblock);
        if (Joinbutton != null) Joinbutton.onClick.AddListener(Join);

        if (AcceptButton != null) AcceptButton.onClick.AddListener(Accept);
        if (RejectButton != null) RejectButton.onClick.AddListener(Reject);

        if (profileButton != null) profileButton.onClick.AddListener(OpenProfile);
    }

    private void OnDisable()
    {
        if (AddButton != null) AddButton.onClick.RemoveListener(Add);
        if (RemoveButton != null) RemoveButton.onClick.RemoveListener(Remove);
        if (BlockButton != null) BlockButton.onClick.RemoveListener(Block);
        if (UnblockButton != null) UnblockButton.onClick.RemoveListener(Unblock);
        if (Joinbutton != null) Joinbutton.onClick.RemoveListener(Join);

        if (AcceptButton != null) AcceptButton.onClick.RemoveListener(Accept);
        if (RejectButton != null) RejectButton.onClick.RemoveListener(Reject);

        if (profileButton != null) profileButton.onClick.RemoveListener(OpenProfile);
    }

    /// <summary>
    /// Hides every action button and the pending indicator first, then shows the set for the
    /// current requestStatus. RequestPending shows Accept and Reject, and RequestSent shows the
    /// pending indicator and Remove. A status that matches no case, such as BlockedThere, leaves
    /// all of them hidden.
    /// </summary>
    public void UpdateButtons(string filter)
    {
        if (BlockButton != null)
            BlockButton.gameObject.SetActive(false);

        if (Joinbutton != null)
            Joinbutton.gameObject.SetActive(false);

        if (UnblockButton != null)
            UnblockButton.gameObject.SetActive(false);

        if (RemoveButton != null)
            RemoveButton.gameObject.SetActive(false);

        if (AddButton != null)
            AddButton.gameObject.SetActive(false);

        if (PendingIndicator != null)
            PendingIndicator.SetActive(false);

        if (AcceptButton != null)
            AcceptButton.gameObject.SetActive(false);

        if (RejectButton != null)
            RejectButton.gameObject.SetActive(false);

        switch (requestStatus)
        {
            case (int)FriendRelation.RequestSent:
                if (PendingIndicator != null)
                    PendingIndicator.SetActive(true);

                if (RemoveButton != null)
                    RemoveButton.gameObject.SetActive(true);
                break;

            case (int)FriendRelation.RequestPending:
                if (AcceptButton != null)
                    AcceptButton.gameObject.SetActive(true);

                if (RejectButton != null)
                    RejectButton.gameObject.SetActive(true);

                break;

            case (int)FriendRelation.Friends:
                if (RemoveButton != null)
                    RemoveButton.gameObject.SetActive(true);

                if (BlockButton != null)
                    BlockButton.gameObject.SetActive(true);

                break;

            case (int)FriendRelation.NotFriends:
                if (AddButton != null)
                    AddButton.gameObject.SetActive(true);

                if (BlockButton != null)
                    BlockButton.gameObject.SetActive(true);

                break;

            case (int)FriendRelation.BlockedHere:
                if (UnblockButton != null)
                    UnblockButton.gameObject.SetActive(true);

                break;
        }
    }

    /// <summary>
    /// Each click handler raises its event only when something has subscribed, because invoking a
    /// null delegate would throw.
    /// </summary>
    void Add()
    {
        if(onAddFriendClicked != null)
            onAddFriendClicked(this);
    }

    void Remove()
    {
        if (onRemoveFriendClicked != null)
            onRemoveFriendClicked(this);
    }

    void Block()
    {
        if (onBlockFriendClicked != null)
            onBlockFriendClicked(this);
    }

    void Unblock()
    {
        if (onUnblockFriendClicked != null)
            onUnblockFriendClicked(this);
    }

    void Join()
    {
        if (onJoinFriendClicked != null)
            onJoinFriendClicked(this);
    }

    void Accept()
    {
        if (onAcceptfriendClicked != null)
            onAcceptfriendClicked(this);
    }

    void Reject()
    {
        if (onRejectfriendClicked != null)
            onRejectfriendClicked(this);
    }

    /// <summary>
    /// Opens the profile panel by username, so username must already be populated.
    /// </summary>
    public void OpenProfile() {
        PlayerProfilePanel.ShowStatic(username.Value);
    }

    /// <summary>
    /// Stores the record first, then fills the row from it, or shows the empty-state objects when
    /// it is null.
    /// </summary>
    public void Populate(FriendData _data)
    {

        data = _data;

        if (data == null) 
        {

            PopulateNullData();

        } else
        {

            PopulateData();

        }

    }

    /// <summary>
    /// Expects data to be non-null, so call it through Populate. Assigning properties rather than
    /// fields runs their setters, which is what updates the text, the avatar download and the
    /// status line here.
    /// </summary>
    public void PopulateData()
    {

        userId = data.userId;
        username.Value = data.username;

        level.Value = data.level;
        sinceDate = data.sinceDate;
        avatarUrl = data.avatarUrl;
        isOnline.Value = data.isOnline;
        currentGame = data.currentGame;
        requestId = data.requestId;
        requestStatus = data.requestStatus;
        isActive = data.isOnline;

        // The relation visuals and UpdateButtons both work from the same requestStatus code.
        relation.Value = (FriendRelation)data.requestStatus;

        country.Value = data.country;
        // The flag URL is built by putting BaseURLFlags in front of the relative path from the
        // record.
        countryFlag.url = GameStatics.BaseURLFlags + data.countryFlagUrl;

        Extensions.SetActiveCollection(onDataObjects, true);
        Extensions.SetActiveCollection(onDataNullObjects, false);
        
    }

    /// <summary>
    /// Sets identity fields to sentinel values (userId -1, requestStatus -1) and an empty avatar,
    /// which skips the download. When this is called directly while data still holds a record, the
    /// status fields below are copied from it; reached through Populate(null), that block is
    /// skipped.
    /// </summary>
    public void PopulateNullData()
    {

        userId = -1;
        username.Value = string.Empty;
        avatarUrl = string.Empty;
        requestStatus = -1;

        if (data != null)
        {
            isOnline.Value = data.isOnline;
            isActive = data.isActive;

            level.Value = data.level;
            requestId = data.requestId;
            sinceDate = data.sinceDate;
            currentGame = data.currentGame;
        }

        // Unknown matches no case in the relation setter, so every relation group ends up hidden.
        relation.Value = (FriendRelation.Unknown);

        Extensions.SetActiveCollection(onDataObjects, false);
        Extensions.SetActiveCollection(onDataNullObjects, true);
        
    }

    /// <summary>
    /// Shares refItem's FriendData reference instead of copying it, so both rows point at the same
    /// record.
    /// </summary>
    public void Duplicate(FriendItem refItem)
    {
        Populate(refItem.data);
    }
}

/// <summary>
/// Serializable so its six object groups can be assigned in the inspector as part of FriendItem.
/// </summary>
[System.Serializable]
public class uEnum_FriendRelation
{
    public FriendRelation m_value;
    /// <summary>
    /// Setting hides all six groups, then shows the one for the new value. NotFriends shows the
    /// group named unknown, while FriendRelation.Unknown or any other value not listed leaves them
    /// all hidden.
    /// </summary>
    public FriendRelation Value
    {
        get { return m_value; }
        set
        {
            m_value = value;

            friends.SetActive(false);
            unknown.SetActive(false);
            reqSent.SetActive(false);
            reqPending.SetActive(false);
            blockedHere.SetActive(false);
            blockedThere.SetActive(false);

            switch (m_value)
            {

                case FriendRelation.Friends:
                    friends.SetActive(true);
                    break;

                case FriendRelation.NotFriends:
                    unknown.SetActive(true);
                    break;

                case FriendRelation.RequestSent:
                    reqSent.SetActive(true);
                    break;

                case FriendRelation.RequestPending:
                    reqPending.SetActive(true);
                    break;

                case FriendRelation.BlockedHere:
                    blockedHere.SetActive(true);
                    break;

                case FriendRelation.BlockedThere:
                    blockedThere.SetActive(true);
                    break;
            }

        }
    }

    public GameObject[] friends;
    public GameObject[] unknown;
    public GameObject[] reqSent;
    public GameObject[] reqPending;
    public GameObject[] blockedHere;
    public GameObject[] blockedThere;
}

/// <summary>
/// Plain record built from a GetFriends reply; requestStatus holds a FriendRelation code as an int.
/// </summary>
public class FriendData
{
    public int userId;
    public string username;
    public string avatarUrl;
    public string country;
    public string countryFlagUrl;
    public string level;
    public string sinceDate;
    public bool isOnline = false;
    public bool isActive = false;
    public string currentGame;
    public int requestId = 0;
    public int requestStatus = 0;

    /// <summary>
    /// Computed from requestStatus on each read, so the two always agree.
    /// </summary>
    public FriendRelation relation
    {
        get { return (FriendRelation)requestStatus; }
    }

}
