/*
 * Drives a popup for choosing table settings before joining a random room. The button and panel
 * listeners exist only between OnEnable and OnDisable. Each time the panel activates, the game and
 * channel selectors copy the index of the switch chosen in the two lobby switch groups. The
 * buy-in, betting rule, ante and forced bet selectors go back to their first option.
 */
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;

public class JoinRandomRoomPopup : MonoBehaviour {
	public ServerConnection serverConnection;
	public LoadingIndicator loadingIndicator;
	public Panel panel;
	public GameSelection gameSelection;
	public KoreanPokerChannelSelection channelSelection;
	public BuyInSelection buyInSelection;
	public ForceBetSelection forceBetSelection;
	public AnteSelection anteSelection;
	public KoreanPokerBettingRuleSelection bettingRuleSelection;
	public ExtensionsToggle noMatch;
	public Button joinButton;
	public Button cancelButton;

	public UISwitchGroup gameTypeGroup;
	public UISwitchGroup channelTypeGroup;

	void OnEnable ()
	{
		panel.Activated += this.OnPanelOpen;
		joinButton.onClick.AddListener(JoinRandomRoom);
		cancelButton.onClick.AddListener (panel.Deactivate);
	}

	void OnDisable ()
	{
		panel.Activated -= this.OnPanelOpen;
		joinButton.onClick.RemoveListener (JoinRandomRoom);
		cancelButton.onClick.RemoveListener (panel.Deactivate);
	}

	public void OnPanelOpen ()
	{
		// Each group must have a selected switch of type DynamicOptionsSwitch, or the direct cast
		// or the index read fails.
		var gameType = (DynamicOptionsSwitch)gameTypeGroup.GetSelectedSwitch ();
		gameSelection.Select (gameType.index);
		var channelType = (DynamicOptionsSwitch)channelTypeGroup.GetSelectedSwitch ();
		channelSelection.Select (channelType.index);

		buyInSelection.Select (0);
		bettingRuleSelection.Select (0);
		anteSelection.Select (0);
		forceBetSelection.Select (0);
	}
	
	public void JoinRandomRoom ()
	{
	}
}
