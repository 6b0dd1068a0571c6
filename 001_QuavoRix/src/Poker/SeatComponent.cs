using UnityEngine;

namespace Poker
{
	/// <summary>
	/// A part of a seat's view, showing the player of its seat. It is active while it is enabled and the table
	/// plays its game type (Undefined: every game).
	/// </summary>
	public abstract class SeatComponent : MonoBehaviour
	{
		Seat m_seat;
		bool activated;

		public Seat seat { get { if (m_seat == null) m_seat = GetComponentInParent<Seat>(); return m_seat; } }
		public string username { get { return seat != null ? seat.username.Value : string.Empty; } }
		public abstract GameStatics.GameType gameType { get; }

		public virtual void OnActivate() { }
		public virtual void OnDeactivate() { }
		public virtual void OnTargetSeatChanged() { }

		void OnEnable()
		{
			if (Table.instance != null) Table.instance.gameType.Updated += UpdateActivation;
			UpdateActivation();
		}

		void OnDisable()
		{
			if (Table.instance != null) Table.instance.gameType.Updated -= UpdateActivation;
			UpdateActivation();
		}

		void UpdateActivation()
		{
			bool on = isActiveAndEnabled && (gameType == GameStatics.GameType.Undefined || (Table.instance != null && Table.instance.gameType.Value == gameType));
			if (on == activated) return;
			activated = on;
			if (on) OnActivate(); else OnDeactivate();
		}

		/// <summary>OnActivate is called again on the next frame (for data that is not there yet).</summary>
		protected void RecallOnActivate()
		{
			activated = false;
			Invoke("UpdateActivation", 0);
		}

		/// <summary>An empty name is nobody's.</summary>
		public bool CompareUsername(string name)
		{
			return !string.IsNullOrEmpty(name) && GameStatics.CompareUsernames(username, name);
		}

		protected T TryGetComponent<T>(Transform t) where T : class
		{
			return t.TryGetComponent<T>();
		}

		protected T TryFindComponentInChildren<T>(string name, Transform t) where T : class
		{
			return t.TryFindComponentInChildren<T>(name);
		}
	}
}
