/*
 * Shows a player's profile popup: Show sets the name and opens the panel, then asks the server for
 * the player's history, and OnGetHistory fills the other fields from the reply. ShowStatic goes
 * through the panel whose Awake ran last.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// A player's profile popup: Show asks the server for the player's history ("UserHistory") and shows the reply.
/// ShowStatic uses the panel of the open scene.
/// </summary>
public class PlayerProfilePanel : MonoBehaviour
{
    static PlayerProfilePanel instance;

    public uString username;
    public uImage avatar;
    public uString level;
    public uString country;
    public uImage countryFlag;
    public uNumber chips;
    public uNumber gamesPlayed;
    public uNumber gamesWon;

    void Awake()
    {
        instance = this;
    }

    public static void ShowStatic(string name, int gameId = 0)
    {
        if (instance != null)
            instance.Show(name, gameId);
    }

    public void Show(string name, int gameId)
    {
        username.Value = name;
        gameObject.SetActive(true);
        // The other fields keep the previous player's values until the reply arrives.
        SFS.CallExtension(SFSHandlers.UserHistoryData.Cmd, SFSHandlers.UserHistoryData.OutObject(name, gameId), OnGetHistory);
    }

    public void OnGetHistory(SFSObject dataObject)
    {
        var data = new SFSHandlers.UserHistoryData(dataObject);
        // A failed reply leaves the panel open with those earlier values.
        if (!data.status)
            return;
        avatar.url = GameStatics.BaseURLAvatar + data.userAvatar;
        level.Value = data.level;
        country.Value = data.userNationality;
        countryFlag.url = GameStatics.BaseURLFlags + data.userNationalityFlag;
        chips.Value = data.chips;
        gamesPlayed.Value = data.totalGamesPlayed;
        gamesWon.Value = data.totalGamesWon;
    }
}
