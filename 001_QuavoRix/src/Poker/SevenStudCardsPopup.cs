/*
 * Drives the local player's Seven Stud card-choice popup. When this user's cards are dealt, it
 * resets per-card state and copies card values from SevenStudCardsData. It then runs a discard
 * round and a face-up round. Round changes arrive through the shared data's round-state values.
 * Each round opens the panel, sets the turn slider to run five seconds ahead and schedules an
 * automatic pick, while a click on a card button sends the choice to the server. A choice sets its
 * request-sent flag, fires the data's event and advances the shared round states itself: the
 * discard step starts the face-up round and the face-up step finishes both.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Poker {
	public class SevenStudCardsPopup : SeatComponent {
		/// <summary>
		/// Groups the objects for one card slot. Serializable lets the array be filled in the
		/// inspector; if it is left empty, OnActivate builds it from cardsParent's children
		/// instead.
		/// </summary>
		[Serializable]
		public class SevenStudCardReferences {
			public Card card;
			public UIButton button;
			public uAnimatorPlayer discardAnimation;
		}

		//----------------------//
		public Panel panel;

		public Transform cardsParent;
		public SevenStudCardReferences[] cards;

		/// <summary>
		/// isDiscardingRound and isFaceUpRound decide what a card click does. The two request-sent
		/// flags block a second request in the same round until OnCardDistributed clears them.
		/// </summary>
		public uBool isDiscardingRound;
		public uBool discardRequestSent;
		public uBool isFaceUpRound;
		public uBool faceUpRequestSent;

		public uAnimatorPlayer foldAnimation;

		public DateTimeSlider turnSlider;
		//----------------------//

		public override GameStatics.GameType gameType { get { return GameStatics.GameType.SevenStud; } }

		/// <summary>
		/// Builds cards from cardsParent only when no array was assigned, then wires button clicks
		/// and shared-data events, and starts with the panel hidden. Each subscription here has a
		/// matching removal in OnDeactivate, so any new one needs both.
		/// </summary>
		public override void OnActivate() {
			if( cards == null || cards.Length == 0 ) {
				if( cardsParent != null ) {
					cards = new SevenStudCardReferences[cardsParent.childCount];
					for( int i = 0; i < cardsParent.childCount; i++ ) {
						cards[i] = new SevenStudCardReferences();

						Transform childTransform = cardsParent.GetChild( i );
						// Lookups go by the child names "Button" and "DiscardAnimation". A slot
						// whose button comes back null gets no click handler below.
						cards[i].card = childTransform.TryGetComponent<Card>();
						cards[i].button = childTransform.TryFindComponentInChildren<UIButton>( "Button" );
						cards[i].discardAnimation = childTransform.TryFindComponentInChildren<uAnimatorPlayer>( "DiscardAnimation" );
					}
				}
			}

			if( cards != null ) {
				for( int i = 0; i < cards.Length; i++ ) {
					if( cards[i].button != null ) {
						cards[i].button.ThisClicked += CardClicked;
					}
				}
			}

			if( SevenStudCardsData.instance != null ) {
				SevenStudCardsData.instance.CardDistributed += OnCardDistributed;
				SevenStudCardsData.instance.discardingRoundState.ValueChanged += OnDiscardingRoundStateChanged;
				SevenStudCardsData.instance.faceUpRoundState.ValueChanged += OnFaceUpRoundStateChanged;
			}

			if( panel != null ) {
				panel.Deactivate();
			}
		}

		public override void OnDeactivate() {
			if( cards != null ) {
				for( int i = 0; i < cards.Length; i++ ) {
					if( cards[i].button != null ) {
						cards[i].button.ThisClicked -= CardClicked;
					}
				}
			}

			if( SevenStudCardsData.instance != null ) {
				SevenStudCardsData.instance.CardDistributed -= OnCardDistributed;
				SevenStudCardsData.instance.discardingRoundState.ValueChanged -= OnDiscardingRoundStateChanged;
				SevenStudCardsData.instance.faceUpRoundState.ValueChanged -= OnFaceUpRoundStateChanged;
			}
		}

		/// <summary>
		/// Maps the clicked button back to its slot index. The discard round takes precedence if
		/// both flags are set, and a click outside both rounds does nothing.
		/// </summary>
		private void CardClicked( UIButton btn ) {
			for( int i = 0; i < cards.Length; i++ ) {
				if( cards[i].button != null && cards[i].button == btn ) {
					if( isDiscardingRound.Value ) {
						DiscardCard( i, cards[i].card.number.ValueAsInt );
					} else if( isFaceUpRound.Value ) {
						SelectFaceUpCard( i, cards[i].card.number.ValueAsInt );
					}
				}
			}
		}

		/// <summary>
		/// Runs only for the local seat's own deal. Each card object is moved to the end of its
		/// sibling list in index order, which restores slot order after earlier SetAsLastSibling
		/// calls, and discard animations are rewound.
		/// </summary>
		private void OnCardDistributed( string username, int distOrder ) {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				if( CompareUsername( username ) && seat.isMine.Value ) {
					for( int i = 0; i < cards.Length; i++ ) {
						if( cards.HasItem( i ) ) {
							if( cards[i].card != null ) {
								cards[i].card.transform.SetAsLastSibling();
							}
							if( cards[i].discardAnimation != null ) {
								cards[i].discardAnimation.Reset();
							}
						}
					}
					// A four-card game starts in the discard round; otherwise the face-up round is
					// armed at once. Example: isFourCardGame true gives isDiscardingRound true and
					// isFaceUpRound false.
					isDiscardingRound.Value = SevenStudCardsData.instance.isFourCardGame.Value;
					discardRequestSent.Value = false;
					isFaceUpRound.Value = !isDiscardingRound.Value;
					faceUpRequestSent.Value = false;
					UpdatedCards();
				}
			}
		}

		/// <summary>
		/// Copies this user's stored card values into the slots by index. A slot with no matching
		/// entry gets -2, and so does every slot when the user has no entry. With three stored
		/// cards and four slots, slot 3 gets -2.
		/// </summary>
		private void UpdatedCards() {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				SevenStudPlayerCardsData itm = SevenStudCardsData.instance.GetItem( username );
				if( itm == null ) {
					for( int i = 0; i < cards.Length; i++ ) {
						if( cards[i] != null ) {
							cards[i].card.number.Value = -2;
						}
					}
				} else {
					for( int i = 0; i < cards.Length; i++ ) {
						if( cards[i] != null ) {
							if( itm.cards.HasItem( i ) )
								cards[i].card.number.Value = itm.cards[i];
							else
								cards[i].card.number.Value = -2;
						}
					}
				}
			}
		}

		/// <summary>
		/// On Started, shows the panel, playing the popup sound only if it was hidden, and sets the
		/// slider to end 5 seconds from now. In a four-card game it also schedules AutoDiscard with
		/// the same 5. Any other state only clears the discard flag.
		/// </summary>
		private void OnDiscardingRoundStateChanged() {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				if( SevenStudCardsData.instance.discardingRoundState.Value == ProcessState.Started ) {
					if( turnSlider != null ) {
						turnSlider.UpdateValues( DateTime.UtcNow.Add( TimeSpan.FromSeconds( 5 ) ), DateTime.UtcNow );
					}
					isDiscardingRound.Value = true;
					isFaceUpRound.Value = false;
					if( panel != null ) {
						if( !panel.isActive ) {
							AudioPlayer.PlaySFX( "cardSelectPopup" );
						}
						panel.Activate();
					}
					if( SevenStudCardsData.instance.isFourCardGame.Value ) {
						new Delayed.Action( AutoDiscard, 5 );
					}
				} else {
					isDiscardingRound.Value = false;
				}
			}
		}

		/// <summary>
		/// Timer fallback that discards slot 3, but only if the round is still on and nothing was
		/// sent, so a manual pick made before the delay wins.
		/// </summary>
		private void AutoDiscard() {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				if( isDiscardingRound.Value && !discardRequestSent.Value ) {
					DiscardCard( 3, cards[3].card.number.ValueAsInt );
				}
			}
		}

		/// <summary>
		/// Timer fallback that picks slot 2 as the face-up card, under the same still-on and
		/// not-yet-sent conditions as AutoDiscard.
		/// </summary>
		private void AutoFaceUp() {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				if( isFaceUpRound.Value && !faceUpRequestSent.Value ) {
					SelectFaceUpCard( 2, cards[2].card.number.ValueAsInt );
				}
			}
		}

		/// <summary>
		/// Sends the discard request and hides the card, waiting for the discard animation's
		/// duration when one exists. It then marks the request sent and moves the shared state from
		/// discarding to face-up. The flag, event and state changes run even when i is not a valid
		/// slot.
		/// </summary>
		private void DiscardCard( int i, int value ) {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				if( !discardRequestSent.Value ) {
					if( cards.HasItem( i ) ) {
						Table.instance.SendMessageToServer( "DiscardFourthCard", SFSHandlers.DiscardFourthCardData.GetOutObject( value ) );
						if( cards[i].discardAnimation != null ) {
							cards[i].discardAnimation.Play();
							// The card is passed in so the delayed reset hits that slot's card
							// once its animation has played.
							new Delayed.Action<Card>( delegate ( Card c ) {
								c.number.Value = -2;
							}, cards[i].card, cards[i].discardAnimation.duration );
						} else {
							cards[i].card.number.Value = -2;
						}

					}
					discardRequestSent.Value = true;
					SevenStudCardsData.instance.FireCardDiscardedEvent( this.username, value );
					SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Finished;
					SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Started;
				}
			}
		}

		/// <summary>
		/// Started opens the panel and always schedules AutoFaceUp, with no four-card check.
		/// Finished closes the panel and clears both flags. Any other state clears only the face-up
		/// flag.
		/// </summary>
		private void OnFaceUpRoundStateChanged() {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				if( SevenStudCardsData.instance.faceUpRoundState.Value == ProcessState.Started ) {
					if( turnSlider != null ) {
						turnSlider.UpdateValues( DateTime.UtcNow.Add( TimeSpan.FromSeconds( 5 ) ), DateTime.UtcNow );
					}
					isFaceUpRound.Value = true;
					isDiscardingRound.Value = false;
					if( panel != null ) {
						if( !panel.isActive ) {
							AudioPlayer.PlaySFX( "cardSelectPopup" );
						}
						panel.Activate();
					}
					new Delayed.Action( AutoFaceUp, 5 );
				} else if( SevenStudCardsData.instance.faceUpRoundState.Value == ProcessState.Finished ) {
					isFaceUpRound.Value = false;
					isDiscardingRound.Value = false;
					if( panel != null ) {
						panel.Deactivate();
					}
				} else {
					isFaceUpRound.Value = false;
				}
			}
		}

		/// <summary>
		/// Sends the slot's current card number, while the value argument goes to
		/// FireCardFacedUpEvent. It draws the chosen card over its siblings and finishes both
		/// shared rounds.
		/// </summary>
		private void SelectFaceUpCard( int i, int value ) {
			if( seat.isMine.Value && seat.status.value == SeatStatus.Player ) {
				if( !faceUpRequestSent.Value ) {
					if( cards.HasItem( i ) ) {
						Table.instance.SendMessageToServer( "SelectFaceUpCard", SFSHandlers.SelectFaceUpCardData.GetOutObject( (int)cards[i].card.number.Value ) );
						if( cards[i].card != null ) {
							cards[i].card.transform.SetAsLastSibling();
						}
					}
					faceUpRequestSent.Value = true;
					SevenStudCardsData.instance.FireCardFacedUpEvent( this.username, value );
					SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Finished;
					SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Finished;
				}
			}
		}
	}
}
