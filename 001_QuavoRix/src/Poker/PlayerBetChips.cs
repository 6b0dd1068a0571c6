using UnityEngine;

namespace Poker
{
	/// <summary>
	/// A seat's bet chips in front of it: they slide in from where the bet came from, and go to the target (the
	/// pot) when the betting round ends.
	/// </summary>
	public class PlayerBetChips : MonoBehaviour
	{
		public uNumber amount;
		public Transform target;

		Vector3 home;
		Interpolate.Position anim;

		void Awake()
		{
			home = transform.position;
		}

		public void AddChips(double chips, Vector3 from)
		{
			amount.Value = chips;
			gameObject.SetActive(chips > 0);
			Move(from, home, null);
		}

		public void ClearChips()
		{
			amount.Value = 0;
			transform.position = home;
			gameObject.SetActive(false);
		}

		public void MoveChipsToTarget()
		{
			Move(transform.position, target != null ? target.position : home, ClearChips);
		}

		void Move(Vector3 from, Vector3 to, System.Action done)
		{
			if (anim != null) anim.Stop();
			anim = new Interpolate.Position(transform, from, to, 0.3f, false, done);
		}
	}
}
