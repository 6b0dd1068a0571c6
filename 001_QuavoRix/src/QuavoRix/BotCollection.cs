/*
 * Manages the list of bot views. Awake loads name and password pairs from names.txt beside the
 * executable into a pool of free names. The add button takes names from the front of that pool and
 * adds one BotData item per name for the selected game. Removing an item puts its name back at the
 * end of the pool. UpdateView shows taken against total names and disables adding once every name
 * is in use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine.UI;

namespace QuavoRix
{
	public class BotsCollection : UICollectionBase
	{
		public UICollectionViewBase games;
		public InputField countField;
		public Button addButton;

		public List<string> availableBotNames = new List<string>();
		public List<string> takenBotNames = new List<string>();
		public Dictionary<string, string> passwords = new Dictionary<string, string>();

		public uString stats;

		void Awake() {
			UserStatics.username = string.Empty;

			try {
				string path = string.Empty;
				path = WindowsUtility.ExecutingPath;

				path += "/names.txt";
				print(path);

				using (StreamReader sr = new StreamReader(path))
				{
					String line;

					while ((line = sr.ReadLine()) != null){
						// Each line is a name then a password, split on single spaces. Lines with
						// fewer than two parts, or with a name read before, are skipped.
						string[] parts = line.Split(' ');
						if (parts.Length > 1 && !passwords.ContainsKey(parts[0])) {
							availableBotNames.Add(parts[0]);
							passwords.Add(parts[0], parts[1]);
						}
					}
					sr.Close();
				}
			} catch (Exception e) {
				Debug.Log(e.Message);
			}

			addButton.onClick.AddListener(OnAddClick);
			ItemRemoved += OnItemRemoved;
			UpdateView();
		}

		void OnAddClick() {
			if (availableBotNames.Count == 0) {
				Debug.LogError("No more bots remaining");
				return;
			}

			int count = 1;
			try {
				// Text that is not an integer leaves the count at 1.
				count = int.Parse(countField.text);
			} catch { }

			// The cast assumes the selected game's view is a GamesListItem.
			GamesListItem view = (GamesListItem) games.selectedItem.Value.view;
			GamesListItemData selectedGameData = view.GetData<GamesListItemData>();

			string pass = string.Empty;
			try {
				// The room password is read from the first InputField under the selected game's
				// view; any exception leaves it empty.
				pass = view.GetComponentInChildren<InputField>().text;
			} catch {}

			// The loop ends early once the pool runs out, so asking for more bots than are free
			// adds only those that remain.
			for (int i = 0; i < count && availableBotNames.Count > 0; i++) {
				var uname = availableBotNames[0];

				availableBotNames.RemoveAt(0);
				takenBotNames.Add(uname);

				AddItem(new BotData() {
					username = uname,
				 	password = passwords[uname],
					roomDisplayName = selectedGameData.displayName,
					roomName = selectedGameData.sfsRoomName,
					roomPassword = pass,
					roomMoneyType = selectedGameData.moneyType,
				});
			}
			UpdateView();
		}

		void OnItemRemoved(int index, UICollectionItemDataBase data) {
			BotData d = (BotData) data;

			// Only names still listed as taken go back to the pool, so a second removal of the
			// same name cannot add it twice.
			int index2 = takenBotNames.IndexOf(d.username);
			if (index2 >= 0) {
				takenBotNames.RemoveAt(index2);
				availableBotNames.Add(d.username);
			}

			UpdateView();
		}

		void UpdateView() {
			// The total is the number of distinct names loaded, taken plus available.
			string s = takenBotNames.Count + "/" + passwords.Count;
			if (takenBotNames.Count < passwords.Count) {
				stats.Value = s.WithColorTag(Color.white);
				addButton.interactable = true;
			} else {
				stats.Value = s.WithColorTag(Color.red);
				addButton.interactable = false;
			}
		}
	}

	public class BotData : UICollectionItemDataBase {
		public string username;
		public string password;
		public string roomDisplayName;
		public string roomName;
		public string roomPassword;
		public string roomMoneyType;

		public override string GetDumpString()
		{
			return string.Empty;
		}
	}
}
