using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the lobby's table list. Clicking it joins the table through Lobby_TableOptions.
/// </summary>
public class TableListItem : MonoBehaviour
{
    public string tableName;
    public uString displayName, stakes, minBuyIn, limit, speed, players;
    public Image bgImage;
    public Button button;
    int joinedPlayers, maxPlayers;

    void OnEnable()
    {
        if (button != null) button.onClick.AddListener(OnClick);
    }

    void OnDisable()
    {
        if (button != null) button.onClick.RemoveListener(OnClick);
    }

    public void UpdateItem(string tableName, string displayName, string stakes, string minBuyIn, string limit, string speed, int joinedPlayers, int maxPlayers, int cardType, Color color)
    {
        this.tableName = tableName;
        this.displayName.Value = displayName;
        this.stakes.Value = stakes;
        this.minBuyIn.Value = minBuyIn;
        this.limit.Value = limit;
        this.speed.Value = speed;
        this.joinedPlayers = joinedPlayers;
        this.maxPlayers = maxPlayers;
        players.Value = joinedPlayers + "/" + maxPlayers;
        if (bgImage != null) bgImage.color = color;
    }

    /// <summary>
    /// Hides the row when it is full and full tables are hidden, or when its name does not contain the search text.
    /// </summary>
    public void FilterOut(bool hideFull, string search)
    {
        gameObject.SetActive(!(hideFull && joinedPlayers >= maxPlayers) && displayName.Value.ToUpper().Contains(search.ToUpper()));
    }

    void OnClick()
    {
        FindObjectOfType<Lobby_TableOptions>().OnTableItemClicked(this);
    }
}
