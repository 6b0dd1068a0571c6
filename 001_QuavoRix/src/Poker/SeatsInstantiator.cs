/*
 * Keeps the seat views in step with SeatsData: on enable and on each Modified event it grows the
 * seat list to the data's count, refreshes every seat in order, then shows the local player's
 * place on mySeat.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// Makes one seat per place of SeatsData from the seat template and shows each place's player on it;
	/// mySeat shows the local player.
	/// </summary>
	public class SeatsInstantiator : MonoBehaviour
	{
		public Seat seatTemplate;
		public Transform seatsParent;
		public Seat mySeat;
		public List<Seat> seats = new List<Seat>();

		static SeatsInstantiator _instance;
		public static SeatsInstantiator instance { get { if (_instance == null) _instance = FindObjectOfType<SeatsInstantiator>(); return _instance; } }

		void OnEnable()
		{
			SeatsData.instance.Modified += UpdateSeats;
			UpdateSeats();
		}

		void OnDisable()
		{
			if (SeatsData.instance != null) SeatsData.instance.Modified -= UpdateSeats;
		}

		void UpdateSeats()
		{
			var data = SeatsData.instance;
			// Seats are only ever added; when the data shrinks, surplus seats get null data and
			// show as empty places.
			while (seats.Count < data.GetItemsCount())
			{
				var s = Instantiate(seatTemplate, seatsParent);
				s.name = "Seat" + seats.Count;
				s.gameObject.SetActive(true);
				seats.Add(s);
			}
			SeatData mine = null;
			for (int i = 0; i < seats.Count; i++)
			{
				var d = i < data.GetItemsCount() ? data.GetUserData(i) : null;
				seats[i].SetData(d);
				// If the local username matches more than one place, the last match wins.
				if (d != null && d.username.IsNotEmpty() && GameStatics.CompareUsernames(d.username, UserStatics.username)) mine = d;
			}
			if (mySeat != null) mySeat.SetData(mine);
		}

		public Seat FindSeat(string username)
		{
			// Empty seats are skipped, so an empty name never matches.
			return seats.Find(s => s.username.Value.IsNotEmpty() && GameStatics.CompareUsernames(s.username.Value, username));
		}
	}
}
