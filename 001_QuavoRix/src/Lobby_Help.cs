/*
 * Builds the help menu from categories fetched from the server. On success or failure, the shared
 * static lists are reset to one built-in "Request" entry, with the server rows appended on
 * success, and the menu is rebuilt. Main categories become top-level items, and each subcategory
 * row becomes a child item under its main category. The first selectable item is then opened in
 * one of two detail views.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using System.Collections.Generic;


public class Lobby_Help : MonoBehaviour {
	
	public LoadingIndicator loadingIndicator = null;
	public UIList mainCategoryItemsList = null;
	public ChildToggler helpDetailViewsToggle = null;

	private bool requestedHelpCategories = false;

	Dictionary<string, HelpItem> mainCategory_ItemsDictionary = new Dictionary<string, HelpItem> ();

	/// <summary>
	/// Parallel lists: index i of all three describes one row, so they must stay the same length.
	/// Being static, they are shared by every Lobby_Help instance.
	/// </summary>
	private static class LoadedHelpData
	{
		public static List<int> itemIds = new List<int>();
		public static List<string> mainCategories = new List<string>();
		public static List<string> subCategories = new List<string>();
	}

	/// <summary>
	/// The flag blocks a second request while one is pending. Success and failure clear it, so the
	/// next open fetches again.
	/// </summary>
	public void OnHelpScreenOpen() {
		if (!requestedHelpCategories) {
			requestedHelpCategories = true;
			GetHelpItems ();
		}
	}

	private void GetHelpItems() {
		SFSObject data = new SFSObject();
		data.PutInt("tableId", 0);
		data.PutUtfString("mainCategoryName", string.Empty);

		SFS.CallExtension ("GetScreenCategories", data, OnGetHelpItems, OnGetHelpItemsFail);
		loadingIndicator.AddProccess ("gHelpCat", "HIDDEN");
	}

	public void OnGetHelpItems (SFSObject dataObj)
	{
		loadingIndicator.RemoveProccess ("gHelpCat");

		LoadedHelpData.itemIds.Clear ();
		LoadedHelpData.mainCategories.Clear ();
		LoadedHelpData.subCategories.Clear ();

		// Entry 0 is always the built-in request item, with id -1 and no subcategory, placed
		// before any server rows.
		LoadedHelpData.itemIds.Add (-1);
		LoadedHelpData.mainCategories.Add ("Request");
		LoadedHelpData.subCategories.Add (string.Empty);

		LoadedHelpData.itemIds.AddRange (dataObj.GetIntArraySafe ("tableId"));
		LoadedHelpData.mainCategories.AddRange (dataObj.GetUtfStringArraySafe ("mainCategory"));
		LoadedHelpData.subCategories.AddRange (dataObj.GetUtfStringArraySafe ("subCategory"));

		requestedHelpCategories = false;

		PopulateLoadedHelpData ();
	}

	public void OnGetHelpItemsFail (string error)
	{
		loadingIndicator.RemoveProccess ("gHelpCat");

		LoadedHelpData.itemIds.Clear ();
		LoadedHelpData.mainCategories.Clear ();
		LoadedHelpData.subCategories.Clear ();

		LoadedHelpData.itemIds.Add (-1);
		LoadedHelpData.mainCategories.Add ("Request");
		LoadedHelpData.subCategories.Add (string.Empty);

		requestedHelpCategories = false;

		PopulateLoadedHelpData ();
	}

	void PopulateLoadedHelpData ()
	{
		HelpItem defaultItem = null;
		mainCategoryItemsList.ClearItems ();
		mainCategory_ItemsDictionary.Clear ();

		for (int i = 0; i < LoadedHelpData.mainCategories.Count; i++) 
		{
			// Only the first row of a main category creates a top-level item. Its id is that row's
			// id when the row has no subcategory, otherwise 0. For example, rows (FAQ, Chips, 5)
			// and (FAQ, Login, 6) give one FAQ header with id 0 and two children with ids 5 and 6.
			if (!mainCategory_ItemsDictionary.ContainsKey (LoadedHelpData.mainCategories [i])) 
			{
				HelpItem newItem = mainCategoryItemsList.AddNewItem ().GetComponent<HelpItem> ();
				if (string.IsNullOrEmpty (LoadedHelpData.subCategories [i])) {
					newItem.id = LoadedHelpData.itemIds [i];
					if (defaultItem == null) {
						defaultItem = newItem;
					}
				} else {
					newItem.id = 0;
				}
				newItem.title = LoadedHelpData.mainCategories [i];
				mainCategory_ItemsDictionary.Add (LoadedHelpData.mainCategories [i], newItem);
			}
		}

		for (int i = 0; i < LoadedHelpData.subCategories.Count; i++) 
		{
			if (!string.IsNullOrEmpty (LoadedHelpData.subCategories [i])) {
				// This lookup succeeds because the first loop added an item for every main
				// category name.
				HelpItem mainCategoryItem = mainCategory_ItemsDictionary [LoadedHelpData.mainCategories [i]];
				HelpItem newItem = mainCategoryItem.subCategoryItemsList.AddNewItem ().GetComponent<HelpItem> ();
				newItem.id = LoadedHelpData.itemIds [i];
				newItem.title = LoadedHelpData.subCategories [i];

				if (defaultItem == null) {
					defaultItem = newItem;
				}
			}
		}

		// The "Request" entry comes first with an empty subcategory, so it becomes the default
		// and the support form opens.
		OnHelpItemClick (defaultItem);
	}

	/// <summary>
	/// An id of 0 marks a header and does nothing, and -1 opens view 1. Any other id is handed to
	/// the Lobby_HelpItemView on this object before view 0 is shown.
	/// </summary>
	public void OnHelpItemClick (HelpItem item)
	{
		if (item == null)
			return;
		if (item.id == 0)
			return;
		if (item.id == -1)
			helpDetailViewsToggle.ToggleAtIndex (1);
		else {
			GetComponent<Lobby_HelpItemView> ().refItem = item;
			helpDetailViewsToggle.ToggleAtIndex (0);
		}
	}
}
