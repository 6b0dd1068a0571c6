/*
 * Shows a seat's last bet type as localized text and a sprite, plus its last and total bet
 * amounts, from PlayersBetData, and plays the bet animation and sounds when that seat bets.
 * UpdateComponent runs on activation, on data changes, on language change and on target seat
 * change. It scans every bet item for the one matching the seat's username and falls back to empty
 * and zero values when none matches. OnPlayerBet reacts to each new bet, restarting the animation
 * and playing chip and voice clips only for this seat.
 */
using UnityEngine;

namespace Poker
{
   public class PlayerBetSeatComponent: SeatComponent
   {
      public uString lastBetType;
      public uImage lastBetTypeImage;
      public uNumber lastBetAmt;
      public uNumber totalBetAmt;

      public AnimationBase betAnimation;

      public SpriteCollection betTypeSpritesEnglish;
      public SpriteCollection betTypeSpritesKorean;

      [Space]
      public GameObject[] turnOnGameObj;

      public override GameStatics.GameType gameType => GameStatics.GameType.Undefined;

      public override void OnActivate()
      {
         if(PlayersBetData.instance != null)
         {
            PlayersBetData.instance.Modified += UpdateComponent;
            PlayersBetData.instance.NewPlayerBet += OnPlayerBet;
         }

         Localization.CurrentLanguageUpdated += UpdateComponent;

         UpdateComponent();
         // Runs the bet handler with no user and no data; when CompareUsername rejects an empty
         // name, this only clears the bet-type image.
         OnPlayerBet(string.Empty, null);
      }
      
      public override void OnDeactivate()
      {
         if(PlayersBetData.instance != null)
         {
            PlayersBetData.instance.Modified -= UpdateComponent;
            PlayersBetData.instance.NewPlayerBet -= OnPlayerBet;
         }
         
         Localization.CurrentLanguageUpdated -= UpdateComponent;
      }
      
      public override void OnTargetSeatChanged()
      {
         UpdateComponent();
      }

      /// <summary>
      /// Matches the Modified event's signature, ignores its arguments and does a full refresh.
      /// </summary>
      void UpdateComponent(int arg1, UICollectionItemDataBase arg2)
      {
         OnTargetSeatChanged();
      }

      void UpdateComponent() 
      {
         bool hasData = false;
			SpriteCollection col= null;

			try	
			{
				// The Korean sprite set is picked when the current language name contains "korea".
				// If the language lookup throws, col stays null and only the transparent sprite is
				// used.
				col = (Localization.CurrentLanguage.name.ToLower().Contains("korea")) ? betTypeSpritesKorean : betTypeSpritesEnglish;
			}
			catch {}

         // If more than one item matches, the last one visited overwrites the earlier values.
         PlayersBetData.instance.IterateAllItems<PlayerBetData>(d =>
         {
            if (d != null && CompareUsername(d.username))
            {
               lastBetType.Value = Localization.GetString(d.lastBetType);

					if(col != null)
					{
               	lastBetTypeImage.Value = col.GetSprite(d.lastBetType, System.StringComparison.InvariantCultureIgnoreCase);
					}
 
					// Also covers a bet type that has no sprite in the collection.
					if(lastBetTypeImage.Value == null)
					{
						lastBetTypeImage.Value = SpriteCollection.transparentSprite;
					}

               lastBetAmt.Value = d.lastBetAmount;
               totalBetAmt.Value = d.totalBetAmount;

               hasData = true;
            }
         });

         if(!hasData)
         {
            lastBetType.Value = string.Empty;
            lastBetTypeImage.Value = SpriteCollection.transparentSprite;
            lastBetAmt.Value = 0;
            totalBetAmt.Value = 0; 
         }
      }

      void OnPlayerBet(string userName, PlayerBetData betData)
      {
         if(CompareUsername(userName)) 
         {
            if (betAnimation != null)
            {
               betAnimation.StopAnim();
               betAnimation.StartAnim();

               // Clears the bet-type sprite again after a delay of 2.
               new Delayed.Action(() =>
               {
                  lastBetTypeImage.Value = SpriteCollection.transparentSprite;
               }, 2);    
            }
            // These objects are switched on here and never switched off by this component.
            for (int i = 0; i < turnOnGameObj.Length; i++)
            {
               if (turnOnGameObj[i])
               {
                  turnOnGameObj[i].SetActive(true);
               }
            }

				AudioClip clip = null;
            // Your own seat prefers the ChipsMine clip and falls back to the generic Chips clip.
            // betData must be non-null whenever userName matches this seat.
            if(seat.isMine.Value)
            {
               clip = BetSounds.instance.GetClip(betData.lastBetType, BetSounds.ClipType.ChipsMine);
            }

            if(clip == null)
            {
					clip = BetSounds.instance.GetClip(betData.lastBetType, BetSounds.ClipType.Chips);
            }

            if(clip != null)
            {
				   AudioPlayer.PlaySFX(clip);
            }

				clip = null;
				// Voice clips exist only for male and female avatars; any other category plays no
				// voice.
				switch(seat.avatarCategory.value)
				{
					case AvatarCategory.Male:
						clip = BetSounds.instance.GetClip(betData.lastBetType, BetSounds.ClipType.Male);
						break;
					case AvatarCategory.Female:
						clip = BetSounds.instance.GetClip(betData.lastBetType, BetSounds.ClipType.Female);
						break;
				}

            if(clip != null)
            {
				   AudioPlayer.PlaySFX(clip);
            }
         }
			else
			{
               // A bet from any other seat clears this seat's bet-type image.
               lastBetTypeImage.Value = SpriteCollection.transparentSprite;
			}
      }
   }
}
