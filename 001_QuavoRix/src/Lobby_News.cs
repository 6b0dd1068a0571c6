/*
 * Keeps the news feed fetched from the server in static arrays and shows it in a swipeable popup.
 * After login, or when the server pushes an update notice, SendUpdateRequest asks for the feed and
 * UpdateNewListItems fills LoadedData. Pushed notices raise an unread counter, which opening the
 * news screen resets. Tapping a news item adds one popup entry per stored item and scrolls to the
 * tapped one.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class Lobby_News : MonoBehaviour
{
	/// <summary>
	/// Parallel arrays: index i in each describes the same item; ids stays null until the first
	/// feed response.
	/// </summary>
	public static class LoadedData
	{
		public static int[] ids = null;
		public static string[] banners;
		public static string[] titles;
		public static string[] shortDescriptions;
		public static string[] fullDescriptions;
		public static string[] dates;
		public static int[] showInLobby;
	}

	public UIList newsList;
	public UIList lobbyNewsList;
	public UIList popupNewsList;

	public HorizontalScrollSnap popupHorizontalScrollSnap;
	public GameObject popup;

	public GameObject newItemIndicator;

	public GameObjectEvents newsScreenEvents;
	public CounterView unreadCounter;
	public ObservableVariable<int> unreadCount = new ObservableVariable<int>();

	private int lastReceivedNewsId
	{
		get {return PlayerPrefs.GetInt("lrnid");}
		set {PlayerPrefs.SetInt("lrnid", value);}
	}

	/// <summary>
	/// Every handler added here is removed in OnDisable, so a disabled object receives no events.
	/// </summary>
	private void OnEnable()
	{
		newsScreenEvents.DelayedEnableEvent		+= OnScreenOpen;
		SFS.ExtensionResponseReceived			+= OnExtensionResponse;
		LobbyMain.LoggedIn						+= SendUpdateRequest;

		NewsItem.OnTapped						+= OpenPopup;

		if(unreadCounter != null)
			unreadCounter.AddCounters(unreadCount);
	}

	private void OnDisable()
	{
		newsScreenEvents.DelayedEnableEvent		-= OnScreenOpen;
		SFS.ExtensionResponseReceived			-= OnExtensionResponse;
		LobbyMain.LoggedIn						-= SendUpdateRequest;

		NewsItem.OnTapped						-= OpenPopup;
	}

	private void OnExtensionResponse(string cmd, SFSObject responseParams)
	{
		if(cmd.Equals("GetNewsFeed"))
		{
			UpdateNewListItems(responseParams);
		}
		else if(cmd.Equals("AddUpdateNewsFeed"))
		{
			// Counts each pushed notice, then refetches so the arrays stay current.
			unreadCount.Value++;
			SendUpdateRequest();
		}
	}

	private void OnScreenOpen()
	{
		unreadCount.Value = 0;
	}

	public void SendUpdateRequest()
	{
		// Requests made before login are dropped; the LoggedIn event calls this again later.
		if(!LobbyMain.loggedIn)
			return;

		SFSObject dataObject = new SFSObject();

		dataObject.PutInt("languageId", 14);
		SFS.CallExtension("GetNewsFeed", dataObject, UpdateNewListItems, null);
	}

	private void UpdateNewListItems(SFSObject dataObject)
	{
		LoadedData.ids					 = dataObject.GetIntArray("newsId");

		// Each field is read with the id count, so these arrays can be indexed alike with ids.
		LoadedData.banners				 = dataObject.GetUtfStringArraySafe("newsBanner",	LoadedData.ids.Length);
		LoadedData.titles				 = dataObject.GetUtfStringArraySafe("newsTitle",	LoadedData.ids.Length);
		LoadedData.shortDescriptions	 = dataObject.GetUtfStringArraySafe("shortDescription", LoadedData.ids.Length);
		LoadedData.fullDescriptions		 = dataObject.GetUtfStringArraySafe("newsDescription",  LoadedData.ids.Length);
		LoadedData.dates				 = dataObject.GetUtfStringArraySafe("newsDate",			LoadedData.ids.Length);

		LoadedData.showInLobby			 = dataObject.GetIntArraySafe("newsType", LoadedData.ids.Length);
		// Without newsType, every item defaults to 1: three ids give {1,1,1}, and all three show
		// in lobby popups.
		if(LoadedData.showInLobby == null)
		{
			LoadedData.showInLobby = new int[LoadedData.ids.Length];
			for(int i = 0; i < LoadedData.showInLobby.Length; i++)
				LoadedData.showInLobby[i] = 1;
		}
	}

	public void OnNewsItemClicked(UIListItem item)
	{
		Application.OpenURL("http://www.news-portal.example/newsfeed/" + item.vars["id"].GetValue().ToString());
	}

	public void OpenPopup(NewsItem item)
	{
		// When the tap came from the lobby list, items whose showInLobby is 0 are skipped below.
		bool fromLobbyNews = lobbyNewsList.items.Contains(item.gameObject);

		int siblingIndex = 0;
		// Old popup pages are detached and destroyed; any exception here is swallowed so the
		// rebuild still runs.
		try
		{
			GameObject[] children;
			popupHorizontalScrollSnap.RemoveAllChildren(out children);
			for(int i = 0; i < children.Length; i++)
				Destroy(children[i]);
		}
		catch
		{}

		popupNewsList.ClearItems();
		for(int i = 0; i < LoadedData.ids.Length; i++)
		{
			if(fromLobbyNews && LoadedData.showInLobby[i] == 0)
				continue;

			NewsItem popupItem   = popupNewsList.AddNewItem().GetComponent<NewsItem>();

			// Records where the tapped item landed: if the second added item matches, siblingIndex
			// is 1; with no match it stays 0.
			if(item.id == popupItem.id)
				siblingIndex = popupItem.transform.GetSiblingIndex();
		}

		popupHorizontalScrollSnap.StartingScreen = siblingIndex;

		// The popup is shown first, then the scroll snap picks up the new children, lays them out
		// and moves to the tapped item.
		popup.SetActive(true);

		popupHorizontalScrollSnap.InitialiseChildObjectsFromScene();
		popupHorizontalScrollSnap.UpdateLayout();
		popupHorizontalScrollSnap.GoToScreen(siblingIndex);
	}
}
