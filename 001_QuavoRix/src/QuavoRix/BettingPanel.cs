/*
 * Runs a betting panel for one game room. The player picks a bet category, builds an amount in
 * unit steps up to a per-category cap, and stages it in an unsaved list; SaveBets then sends every
 * staged bet to the server in one "PlaceBet" message. "PlayerBets" messages for the current user
 * rebuild the saved list and the per-category totals on the two board collections, and drop staged
 * bets that are now saved. When betting starts, saved bets are copied into lastSessionBets before
 * everything is reset; when betting ends, the panel is deactivated. Nearly every change ends in
 * UpdateView, which recomputes totals and balance, then restarts UV_c to refresh control states
 * one frame later.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix
{
	public class BettingPanel  : MonoBehaviour
	{
		public GameSession session;
		public Panel panel;
		public uDateTime bettingCloseTime;
		public uBool bettingAllowed;
		public uNumber unitBet;
		/// <summary>
		/// Together with unitBet this sets the per-category cap (unitBet *
		/// maxMultiplierPerCategory), which is checked in several places below.
		/// </summary>
		public uNumber maxMultiplierPerCategory;
		/// <summary>
		/// Set in Initialize to unitBet times the multiplier; used for the available amount in
		/// UpdateView and for the limit check in SaveBets.
		/// </summary>
		public uNumber maxBetPerCategory;

		/// <summary>
		/// Board entries for the two bet groups loaded in Initialize; their betAmount holds what
		/// this user has placed per category, rebuilt from each PlayerBets message.
		/// </summary>
		public BetsCollection availableNBets;
		public BetsCollection availablePBets;
		/// <summary>
		/// Bets the server reports as placed by this user; unsavedBets holds bets staged locally
		/// until SaveBets sends them.
		/// </summary>
		public BetsCollection savedBets;
		public BetsCollection unsavedBets;
		/// <summary>
		/// Copies of the previous round's saved bets, kept until the server reports new saved bets;
		/// their amounts still count in the totals.
		/// </summary>
		public BetsCollection lastSessionBets;

		/// <summary>
		/// The currently chosen category; null means none, and most handlers then do nothing, show
		/// a toast or set the amount to 0.
		/// </summary>
		public BetListItem selectedBet;
		public uString lastBetPlacedStage;
		public uString displayedBetsStage;
		/// <summary>
		/// Amount being built for selectedBet but not yet staged; selectedBetAvailableAmount is the
		/// cap minus what is placed and what is being built.
		/// </summary>
		public uNumber selectedBetAmount;
		public uNumber selectedBetAvailableAmount;
		public uNumber totalBetAmount;
		public uNumber totalSavedBetAmount;
		/// <summary>
		/// Player balance minus saved, last-session and staged amounts, recomputed in UpdateView.
		/// </summary>
		public uNumber remainigUserBalance;
		public uNumber aboutWinAmount;

		public UIInputField selectedBetInputField;
		public Button increaseBetButton;
		public Button decreaseBetButton;
		public Button addBetButton;
		public Button removeBetButton;
		public Button saveBetsButton;
		public Button clearBetsButton;
		public Button clearSelectedBetButton;
		public Button maxBetButton;

		public AmountButton[]	amtButtons;
		public UIInputField 	manualAmtInputField;
		public Button 			manualAmtSubmitButton;
		public Button 			manualAmtResetButton;

		bool isFirstBet;

		/// <summary>
		/// Nicknames in the order bets were sent, matched by position to the bet strings in
		/// PlayerBets; appended in SaveBets, trimmed in OnPlayerBets and cleared in ResetBets.
		/// </summary>
		public List<string> betNicknames = new List<string>();

		void OnEnable()
		{
			// Each handler attached here is detached in OnDisable, so the panel reacts to room
			// messages and session events only while enabled.
			session.serverConnection.ServerMessageReceived	+= ServerConnection_ServerMessageReceived;
			session.BettingStarted	 						+= Session_BettingStarted;
			session.BettingEnded 							+= Session_BettingEnded;
			
			// Every UI reference is optional and is wired only when assigned.
			if(selectedBetInputField)
				selectedBetInputField.OnEndEdit		+= OnSelectedBetInputFieldEdit;
			if(increaseBetButton)
				increaseBetButton.onClick.AddListener(IncreaseSelectedBet);
			if(decreaseBetButton)
				decreaseBetButton.onClick.AddListener(DecreaseSelectedBet);
			if(addBetButton)
				addBetButton.onClick.AddListener(AddSelectedBet);
			if(removeBetButton)
				removeBetButton.onClick.AddListener(ClearUnsavedBets);
			if(saveBetsButton)
				saveBetsButton.onClick.AddListener(SaveBets);
			if(clearSelectedBetButton)
				clearSelectedBetButton.onClick.AddListener(ClearSelectedBet);
			if(maxBetButton)
				maxBetButton.onClick.AddListener(OnMaxAmtBtnClick);
			if(manualAmtInputField)
				manualAmtInputField.SubmitEvent.AddListener(OnManualAmtFieldSubmit);
			if(manualAmtSubmitButton)
				manualAmtSubmitButton.onClick.AddListener(OnManualAmtSubmitButtonClick);
			if(manualAmtResetButton)
				manualAmtResetButton.onClick.AddListener(OnManualAmtResetButtonClick);

			amtButtons.ForEachItem(b => b.ThisClicked += OnAmtBtnClick);
			UpdateView();
		}

		void OnDisable()
		{
			session.serverConnection.ServerMessageReceived	-= ServerConnection_ServerMessageReceived;
			session.BettingStarted	 						-= Session_BettingStarted;
			session.BettingEnded 							-= Session_BettingEnded;

			if(selectedBetInputField)
				selectedBetInputField.OnEndEdit		-= OnSelectedBetInputFieldEdit;
			if(increaseBetButton)
				increaseBetButton.onClick.RemoveListener(IncreaseSelectedBet);
			if(decreaseBetButton)
				decreaseBetButton.onClick.RemoveListener(DecreaseSelectedBet);
			if(addBetButton)
				addBetButton.onClick.RemoveListener(AddSelectedBet);
			if(removeBetButton)
				removeBetButton.onClick.RemoveListener(ClearUnsavedBets);
			if(saveBetsButton)
				saveBetsButton.onClick.RemoveListener(SaveBets);
			if(clearSelectedBetButton)
				clearSelectedBetButton.onClick.RemoveListener(ClearSelectedBet);
			if(maxBetButton)
				maxBetButton.onClick.RemoveListener(OnMaxAmtBtnClick);
			if(manualAmtInputField)
				manualAmtInputField.SubmitEvent.RemoveListener(OnManualAmtFieldSubmit);
			if(manualAmtSubmitButton)
				manualAmtSubmitButton.onClick.RemoveListener(OnManualAmtSubmitButtonClick);
			if(manualAmtResetButton)
				manualAmtResetButton.onClick.RemoveListener(OnManualAmtResetButtonClick);

			amtButtons.ForEachItem(b => b.ThisClicked -= OnAmtBtnClick);
		}

		void ServerConnection_ServerMessageReceived(string cmd, string room, SFSObject dataObj)
		{
			// Messages meant for other rooms are ignored.
			if(room.Equals(session.roomName))
			{
				switch (cmd)
				{
					case "PlayerBets":		OnPlayerBets(new PlayerBetsExtData(dataObj));break;		//	<-	PlayerBets
					// The server's reply to a bet placement clears whatever category is selected.
					case "PlaceBet":		ClearBetSelection();										//	<-	PlaceBet
													break;					
				}
			}
		}
		
		void Session_BettingStarted()
		{
			// ResetBets below clears savedBets, so the finished round's bets are duplicated into
			// lastSessionBets first, each given the nickname at the same position.
			if(savedBets.GetItemsCount() > 0)
			{
				lastSessionBets.ClearList();
				for(int i = 0; i < savedBets.GetItemsCount(); i++)
				{
					BetListItemData dataItem = BetListItemData.Duplicate(savedBets.GetItem<BetListItemData>(i));
					dataItem.nickname = betNicknames.GetSafe(i);
					lastSessionBets.AddItem(dataItem);
				}
			}
			
			ClearBetSelection();
			ResetBets();
		}
		
		void Session_BettingEnded()
		{
			if(panel)
				panel.Deactivate();
		}


		void OnPlayerBets(PlayerBetsExtData data)
		{
			print("OnPlayerBets " + data.userName.GetDump());
			// Board totals are zeroed and summed again from the message, so each PlayerBets
			// message is a full snapshot rather than a change.
			availableNBets.UpdateAllItems<BetListItemData>(x => { x.betAmount = 0; });
			availablePBets.UpdateAllItems<BetListItemData>(x => { x.betAmount = 0; });

			List<string> savedBetHash = new List<string>();
			List<UICollectionItemDataBase> _savedBets = new List<UICollectionItemDataBase>();

			// The message holds parallel arrays per user; only the entry for UserStatics.username
			// is read. Its type and amount strings are comma lists matched by position, e.g. two
			// types with "10,20" give bets of 10 and 20.
			for(int i = 0; i < data.userName.Length; i++)
			{
				if(data.userName[i].Equals(UserStatics.username))
				{
					// If anything in parsing throws, that user's loop stops; bets parsed so far
					// are kept and MyBetsUpdated still fires.
					try
					{
						string[] betStrings = data.userBetType[i].Split(',');
						string[] betsAmt = data.userBetAmt[i].Split(',');
					
						for(int j = 0; j < betStrings.Length; j++)
						{
							BetListItemData bData = new BetListItemData();

							QuavoRixStatics.StringToBetType(betStrings[j]
															, out bData.betType1
															, out bData.betType2
															, out bData.betBall);
							bData.betAmount = double.Parse(betsAmt[j]);
							bData.nickname 	= betNicknames.GetSafe(j);
							_savedBets.Add(bData);
							// Raw bet strings are kept to match staged bets against saved ones
							// after the loop.
							savedBetHash.Add(betStrings[j]);

							// A bet is counted on the normal-ball board if it matches there,
							// otherwise on the quavorix board. A bet matching neither is still
							// saved but adds to no board total.
							int index = availableNBets.FindSimilarItemIndex(bData);
							if(index >= 0)
							{
								availableNBets.UpdateItem<BetListItemData>(index, (x) => { x.betAmount += bData.betAmount; });
							}
							else
							{
								index = availablePBets.FindSimilarItemIndex(bData);
								if(index >= 0)
								{
									availablePBets.UpdateItem<BetListItemData>(index, (x) => { x.betAmount += bData.betAmount; });
								}
							}
						}

						// Drops nicknames past the number of reported bets, e.g. 5 nicknames and 3
						// bets removes positions 4 and 3.
						for(int j = betNicknames.Count-1; j >= betStrings.Length; j--)
						{
							betNicknames.RemoveAt(j);
						}
					}
					catch
					{
					}

					if(session.MyBetsUpdated != null)
						session.MyBetsUpdated();
				}
			}

			// savedBets is replaced even with an empty list, so a message without this user clears
			// it.
			savedBets.UpdateList(_savedBets);
			
			// Once bets for the current round exist, the previous-round copy is dropped and the
			// stage is recorded for displayedBetsStage in UpdateView.
			if(_savedBets.Count > 0)
			{
				lastSessionBets.ClearList();
				lastBetPlacedStage.Value = session.stageId.Value;
			}

			// Walks backward so RemoveItem does not shift entries not yet visited. A staged bet is
			// dropped when its string form equals one the server reported as saved.
			for(int i = unsavedBets.GetItemsCount()-1; i >= 0; i--)
			{
				var bd = unsavedBets.GetItem<BetListItemData>(i);
				if(savedBetHash.Contains(QuavoRixStatics.BetTypeToString(bd.betBall, bd.betType1, bd.betType2)))
				{
					unsavedBets.RemoveItem(i);
				}
			}
			UpdateView();
		}

		void OnAmtBtnClick(AmountButton btn)
		{
			if(selectedBet != null)
			{
				// The click is ignored when it would go past the category maximum, e.g. max 100,
				// placed 60, building 30, button 20 gives 110.
				if(selectedBetAmount.Value + selectedBet.betAmount.Value + btn.amount <= selectedBet.maxBetAmount.Value)
				{
					IncreaseSelectedBet(btn.amount);
				}
			}
			else
			{
				Toast.Show(Localization.GetString("select_betting_type"));
			}
		}

		void OnMaxAmtBtnClick()
		{
			if(selectedBet != null)
			{
				// Passes the full maximum; the double overload of ValidateAndSetSelectedBet clamps
				// it down to what is left after the placed amount.
				ValidateAndSetSelectedBet(selectedBet.maxBetAmount.Value);
			}
		}

		void OnSelectedBetInputFieldEdit(string obj)
		{
			try
			{
				// If parsing throws, the entered text is ignored and the amount stays as it was.
				ValidateAndSetSelectedBet(obj.ParseToDouble());
			}
			catch
			{
			}
		}

		/// <summary>
		/// Called for clicks on disabled controls; shows the first reason that applies: no
		/// category, nothing left to bet on it, or no amount.
		/// </summary>
		public void OnUninteractableButtonClicked()
		{
			if(selectedBet == null)
			{
				Toast.Show(Localization.GetString("select_bet_category_first"));
			}
			else if(selectedBetAvailableAmount.Value == 0)
			{
				Toast.Show(Localization.GetString("max_bet_already_placed", "Maximum amount is already placed on this category"));
			}
			else if(selectedBetAmount.Value == 0)
			{
				Toast.Show(Localization.GetString("enter_amount"));
			}
		}

		public void Initialize(BetListItemData[] _normalBallBetsData, BetListItemData[] _quavoRixBetsData, DateTime _bettingCloseTime, double _unitBet, int _maxBetMultiplier)
		{
			bettingCloseTime.Value 			= _bettingCloseTime;
			unitBet.Value 					= _unitBet;
			maxMultiplierPerCategory.Value 	= _maxBetMultiplier;
			// e.g. unit 10 and multiplier 50 give a cap of 500 per category.
			maxBetPerCategory.Value 		= _unitBet * _maxBetMultiplier;
			
			// lastSessionBets is not cleared here, so a previous-round copy survives
			// reinitialisation.
			savedBets.ClearList();
			unsavedBets.ClearList();
			availableNBets.ClearList();
			availablePBets.ClearList();

			for(int i = 0; i < _normalBallBetsData.Length; i++)
			{
				availableNBets.AddItem(_normalBallBetsData[i]);
			}

			for(int i = 0; i < _quavoRixBetsData.Length; i++)
			{
				availablePBets.AddItem(_quavoRixBetsData[i]);
			}

			// The selection is dropped without calling Deselect on the old item.
			selectedBet 					= null;
			selectedBetAmount.Value 		= 0;

			UpdateView();
		}

		double GetPlacedBetAmount()
		{
			if(selectedBet != null)
				return selectedBet.betAmount.Value;
			return 0;

		}

		/// <summary>
		/// Choosing a category always restarts its amount at 0.
		/// </summary>
		public void SetSelectedBet(BetListItem _selectedBet)
		{
			selectedBet = _selectedBet;
			ValidateAndSetSelectedBet(0);
		}

		public void IncreaseSelectedBet(double amt)
		{
			if(selectedBet != null)
			{
				ValidateAndSetSelectedBet(selectedBetAmount.Value + (amt));
			}
		}

		public void IncreaseSelectedBet()
		{
			// Without a selection ValidateAndSetSelectedBet sets the amount to 0 instead of
			// stepping.
			ValidateAndSetSelectedBet(selectedBetAmount.Value + unitBet.Value);
		}

		public void DecreaseSelectedBet()
		{
			ValidateAndSetSelectedBet(selectedBetAmount.Value - unitBet.Value);
		}

		/// <summary>
		/// Checks run in order: at least one unit, no more than the cap, a whole multiple of the
		/// unit. With unit 10 and cap 500, "5", "510" and "25" are rejected and "30" is accepted.
		/// </summary>
		public void ValidateAndSetSelectedBet(string amt)
		{
			if(selectedBet == null)
			{
				Toast.Show(Localization.GetString("select_betting_type"), saveBetsButton.transform.position);
				return;
			}
			try
			{
				// A parse failure, or anything else thrown below, ends in the "enter_amount"
				// toast.
				double enteredAmt = double.Parse(amt);
				if(enteredAmt < unitBet.Value)
				{
					Toast.Show(string.Format(Localization.GetString("amount_greater_than_0", "Amount should be more than {0}"), unitBet.Value.ToFormattedString(true, false)), saveBetsButton.transform.position);
					return;
				}
				else if(enteredAmt / unitBet.Value > maxMultiplierPerCategory.Value)
				{
					Toast.Show(string.Format(Localization.GetString("amount_less_than_0", "Amount should be less than {0}"), (unitBet.Value * maxMultiplierPerCategory.Value).ToFormattedString(true, false)), saveBetsButton.transform.position);
					return;
				}
				else if(enteredAmt % unitBet.Value != 0)
				{
					Toast.Show(string.Format(Localization.GetString("amount_must_multiple_0", "Amount must be in multiple of {0}"), unitBet.Value.ToFormattedString(true, false)), saveBetsButton.transform.position);
					return;
				}
				
				// The amount is set before this check, so the toast about a full category appears
				// after the value has already been clamped.
				ValidateAndSetSelectedBet(enteredAmt);
				if(selectedBetAvailableAmount.Value == 0)
				{
					Toast.Show(Localization.GetString("max_bet_already_placed", "Maximum amount is already placed on this category"), saveBetsButton.transform.position);
					return;
				}
			}
			catch
			{
				Toast.Show(Localization.GetString("enter_amount"));
			}
		}

		void ValidateAndSetSelectedBet(double amt)
		{
			if(selectedBet != null)
			{
				double maxAmt = unitBet.Value * maxMultiplierPerCategory.Value;
				// Clamps so placed plus building never exceeds the cap, e.g. cap 500, placed 450,
				// request 100 becomes 50; a request of zero or less becomes 0.
				if(amt + selectedBet.betAmount.Value >= maxAmt)
				{
					amt = maxAmt - selectedBet.betAmount.Value;
				}
				else if(amt <= 0)
				{
					amt = 0;
				}
				
				selectedBetAmount.Value = amt;

				if(manualAmtInputField != null)
				{
					// The manual field is emptied after each set so it is blank for the next
					// entry.
					manualAmtInputField.text = string.Empty;
				}
			}
			else
			{
				selectedBetAmount.Value = 0;

				if(manualAmtInputField != null)
				{
					manualAmtInputField.text = string.Empty;
				}
			}
			

			UpdateView();
		}

		public void AddSelectedBet()
		{
			if(selectedBet != null)
			{
				AddBet(selectedBet);
			}
			else
			{
				UpdateView();
			}
		}

		public void ClearSelectedBet()
		{
			if(selectedBet != null)
			{
				// The amount is zeroed first; ClearBet then removes the staged entry that matches
				// the selected category.
				selectedBetAmount.Value = 0;
				ClearBet(selectedBet);
			}
			else
			{
				UpdateView();
			}
		}

		void OnManualAmtFieldSubmit(string arg0)
		{
			ValidateAndSetSelectedBet(arg0);
		}
		
		void OnManualAmtSubmitButtonClick()
		{
			ValidateAndSetSelectedBet(manualAmtInputField.text);
		}
		
		void OnManualAmtResetButtonClick()
		{
			if(manualAmtInputField != null)
			{
				manualAmtInputField.text = string.Empty;
			}
			ClearBetSelection();
		}

		public void AddBet(BetListItem refBet)
		{
			// The same three amount rules as the string overload are applied again to the built
			// amount.
			if(selectedBetAmount.Value < unitBet.Value)
			{
				Toast.Show(string.Format(Localization.GetString("amount_greater_than_0", "Amount should be more than {0}"), unitBet.Value.ToFormattedString(true, false)), addBetButton.transform.position);
				return;
			}
			else if(selectedBetAmount.Value / unitBet.Value > maxMultiplierPerCategory.Value)
			{
				Toast.Show(string.Format(Localization.GetString("amount_less_than_0", "Amount should be less than {0}"), (unitBet.Value * maxMultiplierPerCategory.Value).ToFormattedString(true, false)), addBetButton.transform.position);
				return;
			}
			else if(selectedBetAmount.Value % unitBet.Value != 0)
			{
				Toast.Show(string.Format(Localization.GetString("amount_must_multiple_0", "Amount must be in multiple of {0}"), unitBet.Value.ToFormattedString(true, false)), addBetButton.transform.position);
				return;
			}

			double amt = selectedBetAmount.Value;

			// Balance comes from the cash or chip balance depending on the game type and is
			// compared with this one amount only.
			double userBal = session.isCashGame.Value ? Cashier.availableCashBalance : Cashier.chipBalance;
			if(userBal < amt)
			{
				Toast.Show(Localization.GetString("not_enough_balance_to_bet", "Your balance is not enough to place this bet"), addBetButton.transform.position);
				return;
			}

			BetListItemData refDataItem = (BetListItemData)refBet.data;

			List<BetListItemData> _savedBets = new List<BetListItemData>();
			for(int i = 0; i < savedBets.GetItemsCount(); i++)
			{
				_savedBets.Add(savedBets.GetItem<BetListItemData>(i));
			}
			for(int i =  0; i < unsavedBets.GetItemsCount(); i++)
			{
				_savedBets.Add(unsavedBets.GetItem<BetListItemData>(i));
			}

			BetListItemData refSelectedBetData = (BetListItemData)selectedBet.data;
			// Only one staged entry exists per category: an existing one has its amount replaced,
			// not added to, e.g. staged 30 then adding 50 leaves 50. New entries take the
			// preferred nickname.
			BetListItemData dataItem = unsavedBets.FindSimilarItem((BetListItemData)selectedBet.data);
			if(dataItem == null)
			{
				unsavedBets.AddItem(new BetListItemData()
				                    {
					betBall 		= refSelectedBetData.betBall
					,betType1 		= refSelectedBetData.betType1
					,betType2 		= refSelectedBetData.betType2
					,betAmount 		= selectedBetAmount.Value
					,nickname       = session.nicknamesCollection.preferredNickname
				});
			}
			else
			{
				dataItem.betAmount = selectedBetAmount.Value;
				unsavedBets.UpdateItem(dataItem, dataItem.index);
			}

			UpdateView();
		}

		
		/// <summary>
		/// Clears everything for a new round except lastSessionBets, which Session_BettingStarted
		/// has just filled.
		/// </summary>
		public void ResetBets()
		{
			savedBets.ClearList();
			unsavedBets.ClearList();
			availableNBets.UpdateAllItems<BetListItemData>(x => x.betAmount = 0);
			availablePBets.UpdateAllItems<BetListItemData>(x => x.betAmount = 0);

			ClearBetSelection();
			betNicknames.Clear();
		}

		/// <summary>
		/// Removes the staged entry matching refBet's category, if any.
		/// </summary>
		public void ClearBet(BetListItem refBet)
		{
			BetListItemData refDataItem = (BetListItemData)selectedBet.data;
			BetListItemData data = unsavedBets.FindSimilarItem((BetListItemData)refBet.data);
			if(data != null)
				unsavedBets.RemoveItem(data.index);
			UpdateView();
		}

		public void ClearUnsavedBets()
		{
			unsavedBets.ClearList();
			UpdateView();
		}

		public void ClearBetSelection()
		{
			if(selectedBet != null)
			{
				// Zeroing through ValidateAndSetSelectedBet while the selection is still set also
				// clears the manual field before the item is deselected.
				ValidateAndSetSelectedBet(0);
				selectedBet.Deselect();
				selectedBet = null;
			}
			UpdateView();
		}

		public void UpdateView()
		{
			double selectedAmt = selectedBetAmount.Value;
			
			// totalSavedBetAmount covers saved plus last-session bets; staged bets are then added
			// for the total, e.g. saved 100 and staged 30 give 100 and 130, and the remaining
			// balance is the balance minus 130.
			double totalBetAmt = 0;
			for(int i = 0; i < savedBets.GetItemsCount(); i++)
			{
				totalBetAmt += savedBets.GetItem<BetListItemData>(i).betAmount;
			}
			for(int i = 0; i < lastSessionBets.GetItemsCount(); i++)
			{
				totalBetAmt += lastSessionBets.GetItem<BetListItemData>(i).betAmount;
			}
			totalSavedBetAmount.Value = totalBetAmt;
			
			for(int i = 0; i < unsavedBets.GetItemsCount(); i++)
			{
				totalBetAmt += unsavedBets.GetItem<BetListItemData>(i).betAmount;
			}

			if(selectedBet != null)
			{
				selectedBetAvailableAmount.Value = maxBetPerCategory.Value - selectedBet.betAmount.Value - selectedAmt;
			}
			else
			{
				selectedBetAvailableAmount.Value = 0;
			}

			if(selectedBetInputField != null)
			{
				// The handler is detached while the text is written so that this change cannot
				// reach OnSelectedBetInputFieldEdit and start another validation.
				selectedBetInputField.OnEndEdit -= OnSelectedBetInputFieldEdit;
				if(selectedBetAmount.Value > 0)
				{
					selectedBetInputField.text = selectedBetAmount.Value.ToString();
				}
				else
				{
					selectedBetInputField.text = string.Empty;
				}
				selectedBetInputField.OnEndEdit	+= OnSelectedBetInputFieldEdit;
			}

			CalculateAboutWinAmount();
			totalBetAmount.Value 	= totalBetAmt;
			remainigUserBalance.Value = (session.isCashGame.Value ? Cashier.availableCashBalance : Cashier.chipBalance) - totalBetAmt;
			// While a previous-round copy is shown, the stage displayed is the one those bets were
			// placed in.
			displayedBetsStage.Value = lastSessionBets.GetItemsCount() > 0 ? lastBetPlacedStage.Value : session.stageId.Value;
			// Stopping by name first keeps at most one UV_c pending, so several UpdateView calls
			// in a frame lead to a single control refresh.
			StopCoroutine("UV_c");
			StartCoroutine("UV_c");
		}

		IEnumerator UV_c()
		{
			// Control states are set one frame after UpdateView.
			yield return null;
			
			double maxAmt = unitBet.Value * maxMultiplierPerCategory.Value;
			double placedAmt = GetPlacedBetAmount();
			double selectedAmt = selectedBetAmount.Value;

			if(increaseBetButton != null)
			{
				increaseBetButton.interactable = (selectedBet != null && selectedAmt < maxAmt);
			}
			if(decreaseBetButton != null)
			{
				decreaseBetButton.interactable = (selectedBet != null && selectedAmt > 0);
			}
			if(addBetButton != null)
			{
				addBetButton.interactable = (selectedBet != null && selectedAmt > 0);
			}
			if(removeBetButton != null)
			{
				removeBetButton.interactable = (selectedBet != null && placedAmt > 0);
			}
			if(maxBetButton != null)
			{
				// The max control stays active while placed plus building is still below the cap.
				maxBetButton.interactable = (selectedBet != null && placedAmt + selectedAmt < maxAmt);
			}
			if(clearSelectedBetButton != null)
			{
				clearSelectedBetButton.interactable = (selectedBet != null && selectedAmt > 0);
			}

			if(manualAmtInputField != null)
			{
				manualAmtInputField.interactable = (selectedBet != null);
			}
			if(manualAmtSubmitButton != null)
			{
				manualAmtSubmitButton.interactable = (selectedBet != null);
			}
			if(manualAmtResetButton != null)
			{
				manualAmtResetButton.interactable = (selectedBet != null);
			}

			// Each amount button is active only if its amount still fits under the cap.
			amtButtons.ForEachItem(b => b.interactable = (selectedBet != null && selectedAmt + placedAmt + b.amount <= maxAmt));

			if(selectedBetInputField != null)
			{
				// The input field is editable only while the selected category is below its own
				// maximum.
				selectedBetInputField.interactable = (selectedBet != null && selectedBet.betAmount.Value < selectedBet.maxBetAmount.Value);
				selectedBetInputField.OnEndEdit -= OnSelectedBetInputFieldEdit;
				if(selectedBetAmount.Value > 0)
				{
					selectedBetInputField.text = selectedBetAmount.Value.ToString();
				}
				else
				{
					selectedBetInputField.text = string.Empty;
				}
				selectedBetInputField.OnEndEdit	+= OnSelectedBetInputFieldEdit;
			}
		}

		void CalculateAboutWinAmount()
		{
			double val = 0;
			// Expected win sums floor(betAmount * payoutMultiplier) per board category, e.g. 30 at
			// 1.95 gives 58. Board totals come from PlayerBets, so staged bets are not included.
			availableNBets.IterateAllItems<BetListItemData>(x => val += Math.Floor(x.betAmount * x.payoutMultiplier));
			availablePBets.IterateAllItems<BetListItemData>(x => val += Math.Floor(x.betAmount * x.payoutMultiplier));
			aboutWinAmount.Value = val;
		}


		/// <summary>
		/// Builds three parallel lists per staged bet: its string form, its count of units and its
		/// raw amount, e.g. 50 with unit 10 gives 5 and 50.
		/// </summary>
		public void SaveBets()
		{
			List<string> betHeaders = new List<string>();
			List<double> betAmts 	= new List<double>();
			List<double> amounts 	= new List<double>();
			for(int i = 0; i < unsavedBets.GetItemsCount(); i++)
			{
				BetListItemData ubd = unsavedBets.GetItem<BetListItemData>(i);
				betHeaders.Add(QuavoRixStatics.BetTypeToString(ubd.betBall, ubd.betType1, ubd.betType2));
				betAmts.Add(ubd.betAmount / unitBet.Value);
				amounts.Add(ubd.betAmount);
				// Any staged bet over the per-category limit discards all staged bets and sends
				// nothing.
				if(ubd.betAmount > maxBetPerCategory.Value)
				{
					Toast.Show(Localization.GetStringFormat("cant_bet_more_than_0", 
					                                        "Can't bet more than {0} on any category",
					                                        maxBetPerCategory.Value.ToFormattedString(true, false)));
					unsavedBets.ClearList();
					return;
				}

				betNicknames.Add(ubd.nickname);
			}

			// With nothing staged no message is sent.
			if(betHeaders.Count == 0)
			{
				return;
			}

			// Staged bets are cleared before sending; the server's PlayerBets message brings them
			// back as saved bets.
			ClearBetSelection();
			unsavedBets.ClearList();

			session.serverConnection.SendMessageToServerAwaited ( "PlaceBet"
			                                                             , session.roomName
			                                                             , PlaceBetExtData.GetOutObj(betHeaders, betAmts, amounts)
			                                                             , OnBetSaved
			                                                             , OnBetSaveFailed);

			// The save button is disabled after a 0.05 second delay; OnBetSaved and
			// OnBetSaveFailed both enable it again.
			new Delayed.Action(() => saveBetsButton.interactable = false, 0.05f);
		}

		void OnBetSaved(SFSObject dataObj)
		{
			saveBetsButton.interactable = true;
			AudioPlayer.PlaySFX("betsSaved");
			Toast.Show(Localization.GetString("bets_saved", "Bets Saved"));
			ClearBetSelection();
		}

		void OnBetSaveFailed(string error)
		{
			saveBetsButton.interactable = true;
			// The server's error text is used as the localization key for the message shown.
			Toast.Show(Localization.GetString(error));
		}
	}
}
