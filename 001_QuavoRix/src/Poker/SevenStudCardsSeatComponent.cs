/*
 * Renders one seat's Seven Stud cards from the shared SevenStudCardsData. OnActivate builds
 * per-slot references from the playing and folded card containers and subscribes to deal, discard,
 * face-up, open and boss events plus fold and show/muck changes. UpdateCards is the central
 * refresh: it writes each slot's number and dark overlay from the user's data, fold and showing
 * status, and the face-up round state. Deal events replay staggered distribute animations and
 * schedule UpdateHandRank through Invoke. OnCardsOpened reveals the hand through OpenCards, and
 * UpdateCardsLayout picks the layout state whenever fold, show/muck, face-up round or cardsOpened
 * changes.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Poker {
	public class SevenStudCardsSeatComponent : SeatComponent {
		[Serializable]
		public class SevenStudCardReferences {
			/// <summary>
			/// Raised by OnClick, which the slot's clickButton listener calls. OnActivate
			/// subscribes OnCardClicked only on slots that have a playing card.
			/// </summary>
			public event Action<SevenStudCardReferences> Clicked;

			public Card playingCard;
			public CardCover cover;
			public uAnimatorPlayer distributeAnimation;
			public uAnimatorPlayer openAnimation;
			public Button clickButton;
			public Card foldedCard;
			public UISwitch darkSwitch;

			public void OnClick() {
				Clicked( this );
			}
		}

		//---------------------//
		public Transform playingCardsParent;
		public Transform foldedCardsParent;
		public SevenStudCardReferences[] cards;

		public uBool cardsDistributed;

		public uString handRank;
		public uEnum_TexasHandRank handRankSwitch;
		public uBool isBoss;

		public uBool cardsOpened;

		public CardsLayoutGroup cardsLayout;

		//---------------------//

		public SevenStudCardsData data { get { return SevenStudCardsData.instance; } }

		/// <summary>
		/// Both are looked up from the fold list and show/muck data on every read, so they never go
		/// stale.
		/// </summary>
		bool folded { get { return FoldedPlayersData.IsPlayerFolded( username ); } }
		bool showing { get { return ShowMuckData.IsPlayerShowing( username ); } }

		public override GameStatics.GameType gameType { get { return GameStatics.GameType.SevenStud; } }

		/// <summary>
		/// Always rebuilds cards, pairing playing child i with folded child i, so foldedCardsParent
		/// needs at least as many children. A slot whose playing child has no Card stays bare, with
		/// no click or cover wiring.
		/// </summary>
		public override void OnActivate() {
			if( playingCardsParent != null ) {
				cards = new SevenStudCardReferences[playingCardsParent.childCount];
				for( int i = 0; i < cards.Length; i++ ) {
					var playChild = playingCardsParent.GetChild( i );
					cards[i] = new SevenStudCardReferences();
					cards[i].playingCard = TryGetComponent<Card>( playChild );
					if( cards[i].playingCard == null ) {
						continue;
					}

					var foldedChild = foldedCardsParent.GetChild( i );
					cards[i].foldedCard = TryGetComponent<Card>( foldedChild );
					cards[i].distributeAnimation = TryFindComponentInChildren<uAnimatorPlayer>( "DistributeAnimation", playChild );
					cards[i].openAnimation = TryFindComponentInChildren<uAnimatorPlayer>( "OpenAnimation", playChild );
					cards[i].clickButton = TryFindComponentInChildren<Button>( "ClickButton", playChild );
					cards[i].cover = TryFindComponentInChildren<CardCover>( "Cover", playChild );
					cards[i].darkSwitch = TryFindComponentInChildren<UISwitch>( "DarkSwitch", playChild );
					cards[i].Clicked += OnCardClicked;
					if( cards[i].clickButton != null ) {
						cards[i].clickButton.onClick.AddListener( cards[i].OnClick );
					}
					if( cards[i].cover != null ) {
						// Covers start hidden. Uncovering one refreshes the hand rank through
						// Cover_Uncovered.
						cards[i].cover.Deactivate();
						cards[i].cover.Uncovered += Cover_Uncovered;
					}
				}
			}
			if( data != null ) {
				data.Modified += UpdateCards;
				data.cardsDistributed.ValueChangedTo += cardsDistributed.SetValue;
				data.CardDistributed += OnCardDistributed;
				data.CardDiscarded += OnCardDiscarded;
				data.faceUpRoundState.ValueChanged += OnFaceUpRoundStateChanged;
				data.NewCardDistributed += OnNewCardDistributed;
				data.CardsOpened += OnCardsOpened;
				data.bossPlayer.ValueChangedTo += OnBossPlayerValueChangedTo;
			}
			if( WinnersData.instance != null ) {
				WinnersData.instance.Modified += OnWinnerDataModified;
			}
			if( FoldedPlayersData.instance != null ) {
				FoldedPlayersData.instance.Modified += OnFoldPlayersDataModified;
			}
			if( ShowMuckData.instance != null ) {
				ShowMuckData.instance.Modified += UpdateCards;
				ShowMuckData.instance.Modified += UpdateCardsLayout;
			}
			cardsOpened.ValueChanged += UpdateCardsLayout;
			OnFoldPlayersDataModified();
			UpdateCards();
			isBoss.Value = false;
			cardsOpened.Value = false;
		}

		public override void OnDeactivate() {
			for( int i = 0; i < cards.Length; i++ ) {
				if( cards[i].clickButton != null ) {
					cards[i].clickButton.onClick.RemoveListener( cards[i].OnClick );
				}
				if( cards[i].cover != null ) {
					cards[i].cover.Uncovered -= Cover_Uncovered;
				}
				cards[i].Clicked -= OnCardClicked;
			}
			if( data != null ) {
				data.Modified -= UpdateCards;
				data.cardsDistributed.ValueChangedTo -= cardsDistributed.SetValue;
				data.CardDistributed -= OnCardDistributed;
				data.CardDiscarded -= OnCardDiscarded;
				data.NewCardDistributed -= OnNewCardDistributed;
				data.faceUpRoundState.ValueChanged -= OnFaceUpRoundStateChanged;
				data.CardsOpened -= OnCardsOpened;
				data.bossPlayer.ValueChangedTo -= OnBossPlayerValueChangedTo;
			}
			if( WinnersData.instance != null ) {
				WinnersData.instance.Modified -= OnWinnerDataModified;
			}
			if( FoldedPlayersData.instance != null ) {
				FoldedPlayersData.instance.Modified -= OnFoldPlayersDataModified;
			}
			if( ShowMuckData.instance != null ) {
				ShowMuckData.instance.Modified -= UpdateCards;
				ShowMuckData.instance.Modified -= UpdateCardsLayout;
			}
			cardsOpened.ValueChanged -= UpdateCardsLayout;
			isBoss.Value = false;
			cardsOpened.Value = false;
		}

		/// <summary>
		/// isBoss is true only while the boss name matches this seat's user.
		/// </summary>
		private void OnBossPlayerValueChangedTo( string bossPlayer ) {
			isBoss.Value = CompareUsername( bossPlayer );
		}

		/// <summary>
		/// A folded, non-showing player gets -1 on both playing and folded cards for every stored
		/// slot. Slots past the stored cards get -2.
		/// </summary>
		void UpdateCards() {
			var itm = data.GetItem( username );
			if( itm != null ) {
				for( int i = 0; i < cards.Length; i++ ) {
					if( itm.cards.HasItem( i ) ) {
						if( folded && !showing ) {
							if( cards[i].playingCard != null ) {
								cards[i].playingCard.number.Value = -1;
							}
							if( cards[i].foldedCard != null ) {
								cards[i].foldedCard.number.Value = -1;
							}
						} else {
							// Only a slot whose shown number differs from the data is rewritten.
							var changed = cards[i].playingCard != null && (int)cards[i].playingCard.number.Value != itm.cards[i];
							if( changed ) {
								int val = itm.cards[i];
								// Withholds dealt values until the face-up round is Finished. For
								// example, a stored 12 is written as -1 while the round is Started
								// and as 12 once it is Finished; negative stored values pass
								// through unchanged.
								if( data.faceUpRoundState.Value != ProcessState.Finished && val >= 0 ) {
									val = -1;
								}
								if( cards[i].playingCard != null ) {
									cards[i].playingCard.number.Value = val;
								}
								if( cards[i].foldedCard != null ) {
									cards[i].foldedCard.number.Value = -1;
								}
							}
						}
					} else {
						if( cards[i].playingCard != null ) {
							cards[i].playingCard.number.Value = -2;
						}
						if( cards[i].foldedCard != null ) {
							cards[i].foldedCard.number.Value = -2;
						}
					}
					// Overlay priority: a folded player is always darkened. After opening with
					// known hand-rank cards, only cards outside the ranked hand are darkened. On
					// the local seat, slots 0 and 1 are darkened once the face-up round has
					// reached Finished or later. Any other case clears the overlay.
					if( cards[i].darkSwitch != null ) {
						if( folded ) {
							cards[i].darkSwitch.Set( true );
						} else if( cardsOpened.Value && itm.handRankCards != null && itm.handRankCards.Length > 0 ) {
							cards[i].darkSwitch.Set( false );
							if( itm.handRankCards != null && itm.cards.HasItem( i ) ) {
								cards[i].darkSwitch.Set( !itm.handRankCards.Contains( itm.cards[i] ) );
							}
						} else if( seat.isMine.Value ) {
							cards[i].darkSwitch.Set( (int)SevenStudCardsData.instance.faceUpRoundState.Value >= (int)ProcessState.Finished && ( i == 0 || i == 1 ) );
						} else {
							cards[i].darkSwitch.Set( false );
						}
					}
				}
			} else {
				// With no data for this user, every playing card gets -2 and the hand rank is
				// cleared; folded cards keep their values.
				HideCards();
				UpdateHandRank();
			}
		}

		void HideCards() {
			for( int i = 0; i < cards.Length; i++ ) {
				if( i < cards.Length ) {
					if( cards[i].playingCard != null ) {
						cards[i].playingCard.number.Value = -2;
					}
				}
			}
		}

		/// <summary>
		/// A discard for the matching user always clears slot 3, whatever card value is passed in.
		/// </summary>
		private void OnCardDiscarded( string _username, int _cardValue ) {
			if( CompareUsername( _username ) ) {
				if( cards.HasItem( 3 ) ) {
					if( cards[3].playingCard != null ) {
						cards[3].playingCard.number.Value = -2;
					}
					if( cards[3].foldedCard != null ) {
						cards[3].foldedCard.number.Value = -2;
					}
				}
			}
		}

		/// <summary>
		/// The 1 delays the hand-rank refresh by one second after the face-up round finishes.
		/// </summary>
		private void OnFaceUpRoundStateChanged() {
			if( data.faceUpRoundState.Value == ProcessState.Finished ) {
				Invoke( "UpdateHandRank", 1 );
			}
			UpdateCardsLayout();
		}

		/// <summary>
		/// Staggers the deal across seats: slot i starts after (count * i + distributeOrder) *
		/// duration. With count 4, duration 0.25 and distributeOrder 1, slot 2 starts at
		/// (4*2+1)*0.25 = 2.25.
		/// </summary>
		private void OnCardDistributed( string username, int distributeOrder ) {
			if( CompareUsername( username ) ) {
				int count = SevenStudCardsData.instance.GetItemsCount();
				float duration = SevenStudCardsData.instance.distributeAnimationDuration;
				for( int i = 0; i < cards.Length; i++ ) {
					if( cards[i].distributeAnimation != null ) {
						cards[i].distributeAnimation.duration = duration;
						cards[i].distributeAnimation.initialDelay = (count * i + distributeOrder) * duration;
						cards[i].distributeAnimation.Restart();
						if( cards[i].cover != null ) {
							cards[i].cover.Deactivate();
						}
					}
				}
				// The hand-rank refresh waits count * 2 * duration seconds, for example 4 * 2 *
				// 0.25 = 2.
				Invoke( "UpdateHandRank", count * 2 * duration );
				cardsOpened.Value = false;
			}
			// This runs for every seat's deal event, not only this user's.
			UpdateCardsLayout();
		}

		/// <summary>
		/// A single later card starts after distributeOrder * duration. On the local seat, slot 6
		/// with a cover gets the cover shown and leaves the rank refresh to Cover_Uncovered. Every
		/// other case schedules UpdateHandRank with that same delay.
		/// </summary>
		private void OnNewCardDistributed( string username, int distributeOrder, int cardIndex ) {
			if( CompareUsername( username ) ) {
				float duration = SevenStudCardsData.instance.distributeAnimationDuration;
				if( cards.HasItem( cardIndex ) ) {
					if( cards[cardIndex].distributeAnimation != null ) {
						cards[cardIndex].distributeAnimation.duration = duration;
						cards[cardIndex].distributeAnimation.initialDelay = distributeOrder * duration;
						cards[cardIndex].distributeAnimation.Restart();
						if( cards[cardIndex].cover != null ) {
							cards[cardIndex].cover.Deactivate();
						}
					}
					if( cards[cardIndex].cover != null && seat.isMine.Value && cardIndex == 6 ) {
						cards[cardIndex].cover.Activate();
					} else {
						Invoke( "UpdateHandRank", distributeOrder * duration );
					}
				}
			}
		}

		/// <summary>
		/// Ignores other users, folded players who are not showing, and the local player's own
		/// shown fold. Order 0 opens at once. A later order first sets slots 0, 1 and 6 of
		/// non-local seats to -1, then runs OpenCards after _order seconds.
		/// </summary>
		private void OnCardsOpened( string _username, int _order ) {
			if( !CompareUsername( _username ) ) {
				return;
			}
			if( folded && !showing ) {
				return;
			}
			if( folded && showing && seat.isMine.Value ) {
				return;
			}

			if( _order == 0 ) {
				OpenCards();
			} else {
				for( int i = 0; i < cards.Length; i++ ) {
					if( cards[i].playingCard && !seat.isMine.Value ) {
						if( i == 0 || i == 1 || i == 6 ) {
							cards[i].playingCard.number.Value = -1;
						}
					}
				}
				Invoke( "OpenCards", _order );
			}
		}

		/// <summary>
		/// Refreshes the slots first, so the open animation plays only on slots still at -1
		/// afterwards, each starting 0.1 later than the one before (slot 3 starts at 0.3).
		/// </summary>
		private void OpenCards() {
			UpdateCards();
			var itm = SevenStudCardsData.instance.GetItem( username );
			if( itm == null ) {
				return;
			}
			for( int i = 0; i < cards.Length; i++ ) {
				if( cards[i].playingCard && cards[i].playingCard.number.Value == -1 && cards[i].openAnimation != null ) {
					cards[i].openAnimation.duration = 0.2f;
					cards[i].openAnimation.initialDelay = 0.1f * i;
					cards[i].openAnimation.Play();
				}
				if( !folded && cards[i].darkSwitch != null ) {
					cards[i].darkSwitch.Set( false );
					if( itm.handRankCards != null && itm.cards.HasItem( i ) ) {
						cards[i].darkSwitch.Set( !itm.handRankCards.Contains( itm.cards[i] ) );
					}
				}
				if( cards[i].cover != null ) {
					cards[i].cover.Deactivate();
				}
			}
			// Must run before the rank sound below, which is looked up from handRank.Value.
			UpdateHandRank();
			if( seat.isMine.Value ) {
				for( int i = 0; i < cards.Length; i++ ) {
					cards[i].cover.Deactivate();
				}
			}
			// Through the cardsOpened subscription this reaches UpdateCardsLayout, which can
			// switch a non-local seat's layout to Revealed.
			cardsOpened.Value = true;
			AudioPlayer.PlaySFX( PokerHandRankClipsCollection.instance.GetSoundClipFromFullHandRank( handRank.Value ) );
			AudioPlayer.PlaySFX( "cardOpen" );
		}

		private void OnWinnerDataModified() {
		}

		private void OnFoldPlayersDataModified() {
			UpdateCards();
			UpdateCardsLayout();
		}

		/// <summary>
		/// Writes the rank text only when handRankSwitch maps it to a known TexasHandRank. An
		/// unknown rank or missing data leaves handRank empty.
		/// </summary>
		public void UpdateHandRank() {
			var itm = SevenStudCardsData.instance.GetItem( username );
			if( itm != null ) {
				handRankSwitch.SetValue( itm.handRank );
				if( handRankSwitch.value == TexasHandRank.Unknown ) {
					handRank.Value = string.Empty;
				} else {
					handRank.Value = itm.handRank;
				}
			} else {
				handRank.Value = string.Empty;
				handRankSwitch.SetValue( string.Empty );
			}

			// my seat manages itself and mySeat
			if( seat.isMine.Value && SeatsInstantiator.instance.mySeat != null && SeatsInstantiator.instance.mySeat != seat ) {
				try {
					SeatsInstantiator.instance.mySeat.GetComponent<SevenStudCardsSeatComponent>().UpdateHandRank();
				} catch { }
			}
		}

		/// <summary>
		/// The layout stays Folded for a folded, non-showing player and until the face-up round is
		/// Finished. After that the local seat is Opened, and other seats are Opened until
		/// cardsOpened is set, then Revealed.
		/// </summary>
		private void UpdateCardsLayout() {
			if( cardsLayout != null ) {
				if( folded && !showing ) {
					cardsLayout.state = CardsLayoutGroup.State.Folded;
				} else if( data.faceUpRoundState.Value != ProcessState.Finished ) {
					cardsLayout.state = CardsLayoutGroup.State.Folded;
				} else if( seat.isMine.Value ) {
					cardsLayout.state = CardsLayoutGroup.State.Opened;
				} else {
					cardsLayout.state = cardsOpened.Value ? CardsLayoutGroup.State.Revealed : CardsLayoutGroup.State.Opened;
				}
				cardsLayout.SetLayoutDirty();
			}
		}

		private void OnCardClicked( SevenStudCardReferences card ) {
			if( data.discardingRoundState.Value == ProcessState.Started ) {	// discarding round
			} else if( data.faceUpRoundState.Value == ProcessState.Started ) {	// selecting round
			}
		}

		private void Cover_Uncovered() {
			UpdateHandRank();
		}
	}
}
