/*
 * Shows one tournament row in a UI collection: PopulateData copies a TournamentItemData into bound
 * display values, and the key properties turn raw server keys into localized text and derived
 * values. Each enabled item listens to the static Tapped event, so a tap on any item reaches all
 * of them, and each one whose id matches selects itself. A language change re-resolves the four
 * stored keys, so the keys must be set before text can be refreshed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class TournamentItem : UICollectionItemViewBase {
    public int id;
	public uString tournamentName;
	public uDateTime startTime;
	public uDateTime regEndTimeTime;
	public uString gameType;
	public uEnum_GameType gameTypeObjects;

	public uString status;
	public uEnum_TournamentStatus statusObjects;

	public uString moneyType;
	public uString limit;
	public uString limitShort;

	public uString enrolledPlayers;
	public uNumber buyIn;
	public uNumber prizePool;
	
	public uImage thumbnail;
	public uImage banner;

	public string m_gameTypeKey;
	public string m_moneyTypeKey;
	public string m_status;
	public string m_limitTypeKey;

	/// <summary>
	/// Setting the key also resolves its localized label and the matching game-type value, but the
	/// language handler later re-resolves only the label.
	/// </summary>
	public string gameTypeKey
	{
		get
		{
			return m_gameTypeKey;
		}
		set
		{
			m_gameTypeKey = value;

			//Storing Localizable Text to uString
			gameType.Value = Localization.FindString (m_gameTypeKey);

			gameTypeObjects.Value = GameStatics.GetGameType(m_gameTypeKey);
		}
	}


	public string moneyTypeKey
	{
		get
		{
			return m_moneyTypeKey;
		}
		set
		{
			m_moneyTypeKey = value;

			//Storing Localizable Text to uString
			moneyType.Value = Localization.FindString (moneyTypeKey);

		}
	}

	public string statusKey
	{
		get
		{
			return m_status;
		}
		set
		{
			m_status = value;
			//Storing Localizable Text to uString
			this.status.Value = Localization.FindString (statusKey);

			statusObjects.Value = GameStatics.GetTournamentStatus(m_status);
		}
	}

	public string limitTypeKey
	{
		get
		{
			return m_limitTypeKey;
		}
		set
		{
			m_limitTypeKey = value;
			
			//Storing Localizable Text to uString
			limit.Value = Localization.FindString (limitTypeKey);

			// The short code comes from the key's first character, compared case-sensitively, so
			// the key must be non-empty: a key starting with 'p' gives "PL", one starting with 'f'
			// gives "FL", and any other first character, including 'F', gives "NL".
			if (value [0].Equals ('f'))
				limitShort.Value = "FL";
			else if (value [0].Equals ('p'))
				limitShort.Value = "PL";
			else
				limitShort.Value = "NL";
		}
	}



	public Button button;


	void OnEnable()
	{
		if (button != null)
			button.onClick.AddListener (OnTap);

		//Update button language with realtime updation
		Localization.CurrentLanguageUpdated+=Localization_CurrentLanguageUpdated;
		// Subscribing to the static event lets every enabled item hear taps on any other item, and
		// OnDisable removes the subscription so disabled items stop reacting.
		TournamentItem.Tapped+=TournamentItem_Tapped;
		// Called once here so the labels match the language in use at enable time, not only after
		// a later change.
		Localization_CurrentLanguageUpdated ();
	}	

	void OnDisable()
	{
		if (button != null)
			button.onClick.RemoveListener (OnTap);
		//Update button language with realtime updation
		Localization.CurrentLanguageUpdated-=Localization_CurrentLanguageUpdated;
		TournamentItem.Tapped-=TournamentItem_Tapped;
	}

	//Tapped Event
	public static event Action<TournamentItem> Tapped;


	//Update button language with realtime updation
	void Localization_CurrentLanguageUpdated ()
	{
		moneyType.Value = Localization.FindString (moneyTypeKey);
		status.Value = Localization.FindString (statusKey);
		gameType.Value = Localization.FindString (gameTypeKey);
		limit.Value = Localization.FindString (limitTypeKey);
	}

	//On Select
	public override void OnSelect ()
	{
	}

	//On Tap
	public void OnTap ()
	{
		print (name + " tapped");

		if (Tapped != null) {
			Tapped.Invoke (this);
		}
	}

	/// <summary>
	/// All items that share an id select together, because each listener compares only ids.
	/// </summary>
	void TournamentItem_Tapped(TournamentItem obj){
		if (obj.id == id) {
			print ("selecting because id : " + obj.id);
			Select ();
		}
	}

    protected override void PopulateData()
    {
        TournamentItemData t = (TournamentItemData)data;

        this.id = t.id;

        tournamentName.Value = t.tournamentName;

        regEndTimeTime.stringValue = t.regEndTimeTime;
        startTime.stringValue = t.startTime;

        // These go through the properties rather than the backing fields so the localized labels,
        // limitShort and the enum values are filled too.
        gameTypeKey = t.gameType;
        statusKey = t.status;
        moneyTypeKey = t.moneyType;
        limitTypeKey = t.limit;

        enrolledPlayers.Value = t.enrolledPlayers;
        buyIn.Value = t.buyIn;
        prizePool.Value = t.prizePool;
        thumbnail.url = GameStatics.BaseURLTournamentImages + t.thumbnail;
        banner.url = GameStatics.BaseURLTournamentImages + t.banner;
        
    }
}
