/*
 * Shows the detail of the help item chosen in Lobby_Help. Opening the view clears the text and,
 * when refItem is set, requests that item's content by id under Lobby_Help's loading indicator.
 * Success fills the description and image; no item or a failed request shows "Failed to load.".
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Lobby_HelpItemView : MonoBehaviour {

	public Lobby_Help helpMain;
	public HelpItem refItem;

	public uImage img;
	public uString title;
	public uString description;

	public void OnViewOpen() {
		title.Value = string.Empty;
		description.Value = string.Empty;
		if (refItem != null) {
			GetHelpItemDetails ();
		} else {
			description.Value = Localization.GetString ("failed_to_load", "Failed to load.");
		}
	}

	private void GetHelpItemDetails ()
	{
		helpMain.loadingIndicator.AddProccess ("gHelpItem", "HIDDEN");

		SFSObject data = new SFSObject ();
		data.PutInt ("TableId", refItem.id);
		SFS.CallExtension ("GetHelpScreen", data, OnGetItemDetails, OnGetItemDetailsFail);
	}

	void OnGetItemDetails (SFSObject dataObject)
	{
		helpMain.loadingIndicator.RemoveProccess ("gHelpItem");

		title.Value = string.Empty;
		description.Value = dataObject.GetUtfString ("helpDescription");
		// The image URL is the fixed help-image base followed by the returned file name.
		img.url = GameStatics.BaseURLHelpImages + dataObject.GetUtfString ("imageName");
	}

	void OnGetItemDetailsFail (string error)
	{
		helpMain.loadingIndicator.RemoveProccess ("gHelpItem");
		description.Value = Localization.GetString ("failed_to_load", "Failed to load.");
	}
}
