
/*
 * Seat buttons for choosing to show or muck a hand. A click sends one ShowOrMuck request, true for
 * show and false for muck, and further clicks are ignored until ShowMuckData reports the outcome.
 * That report sets the show and muck switches to opposite states. Activation resets both switches
 * and the request flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Poker {
	public class ShowMuckBtnSeatComponent : SeatComponent {
		public UIButton showBtn;
		public UIButton muckBtn;

		public UISwitch showSw;
		public UISwitch muckSw;

		public uBool requestSent;

		public override GameStatics.GameType gameType { get { return GameStatics.GameType.Undefined; } }

		public override void OnActivate() {
			if( showBtn ) {
				showBtn.Clicked += OnShowBtnClick;
			}
			if( muckBtn ) {
				muckBtn.Clicked += OnMuckBtnClick;
			}
			if( showSw ) {
				showSw.Set( false );
			}
			if( muckSw ) {
				muckSw.Set( false );
			}
			requestSent.Value = false;
			if( ShowMuckData.instance != null ) {
				ShowMuckData.instance.ShowMuckUpdated += ShowMuckUpdated;
			}
		}

		public override void OnDeactivate() {
			if( showBtn ) {
				showBtn.Clicked -= OnShowBtnClick;
			}
			if( muckBtn ) {
				muckBtn.Clicked -= OnMuckBtnClick;
			}
			if( ShowMuckData.instance != null ) {
				ShowMuckData.instance.ShowMuckUpdated -= ShowMuckUpdated;
			}
		}

		public void OnShowBtnClick() {
			SendRequest( true );
		}

		public void OnMuckBtnClick() {
			SendRequest( false );
		}

		/// <summary>
		/// True turns showSw on and muckSw off, false does the reverse; either way requests are
		/// enabled again.
		/// </summary>
		private void ShowMuckUpdated( bool val ) {
			print( "--------->>>> set val : " + val );
			showSw.Set( val );
			muckSw.Set( !val );
			requestSent.Value = false;
		}

		private void SendRequest( bool canShow ) {
			// Clicks are ignored until ShowMuckUpdated or the next activation clears the flag;
			// without either, no further request is sent.
			if( !requestSent.Value ) {
				Table.instance.serverConnection.SendMessageToServer( "ShowOrMuck", Table.instance.roomName, SFSHandlers.ShowMuckExtData.GetOutObject( canShow ) );
				requestSent.Value = true;
			}
		}
	}
}
