/*
 * Holds the display fields of one leaderboard row and, while enabled, opens the profile panel for
 * the row's username when its button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class LeaderboardItem : MonoBehaviour {

	public int id;
	public uString username;
	public uImage avatar;
	public uString country;
	[FormerlySerializedAs("nationFlag")]
	public uImage countryFlag;	
	public uNumber rank;
	public uString level;
	public uNumber data;
	public GameObject chipImage;
	public Button playerButton;
	public Image bgImage;

	/// <summary>
	/// Write-only setter; it does nothing when no background image is assigned.
	/// </summary>
	public Color bgColor{ set { if(bgImage != null) bgImage.color = value; } }

	void OnEnable () {
		if (playerButton != null)
			playerButton.onClick.AddListener (OpenProfile);
	}

	void OnDisable () {
		if (playerButton != null)
			playerButton.onClick.RemoveListener (OpenProfile);
	}

	public void OpenProfile ()
	{
		PlayerProfilePanel.ShowStatic (username.Value);
	}
}
