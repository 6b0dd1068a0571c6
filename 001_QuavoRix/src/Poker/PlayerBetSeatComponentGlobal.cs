/*
 * Shows a seat's last bet as a colored, localized label with an amount, and builds pooled chip
 * stacks that represent the amount. OnPlayerBet maps the bet-type string to a label and color by
 * substring tests in a fixed order, decides whether an amount is shown, rebuilds the chip stacks
 * and plays a chip sound. UpdateChipsStack despawns the old chips, splits the amount greedily over
 * the denominations and spawns chips into up to three stacks. When the betting round ends,
 * ChipsStacksToCentre slides the stacks to the pot and then clears them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Poker
{
   public class PlayerBetSeatComponentGlobal : SeatComponent
   {
       public ColorCollection betColors;
      public uBool showLastBet;
      public uColor lastBetColor;
      public uString lastBetType;
      public uNumber lastBetAmount;

      public uAnimatorPlayer betAnimation;

      public Transform[] betChipsStacks;
      public Transform potTransform;

      public bool playSounds = true;

      Interpolate.Position anim;

      /// <summary>
      /// Denominations in ascending order, each 1 or 5 times a power of ten; long is needed because
      /// the top values exceed int. They are consumed from largest to smallest.
      /// </summary>
      private List<long> chipsAvailable = new List<long>(){1,5,10,50,100,500,1000,5000,10000,50000,100000,500000,1000000,5000000,10000000,50000000,100000000,500000000,1000000000,5000000000,10000000000,50000000000,100000000000,500000000000};

      public override GameStatics.GameType gameType => GameStatics.GameType.Undefined;

      public override void OnActivate()
      {
         if(PlayersBetData.instance != null)
         {
            PlayersBetData.instance.NewPlayerBet += OnPlayerBet;
            PlayersBetData.instance.BettingRoundOver += OnBettingRoundOver;
         }

         // The label stays hidden until this seat's first bet.
         showLastBet.Value = false;
      }
      
      public override void OnDeactivate()
      {
         if(PlayersBetData.instance != null)
         {
            PlayersBetData.instance.NewPlayerBet -= OnPlayerBet;
            PlayersBetData.instance.BettingRoundOver -= OnBettingRoundOver;
         }
      }
      
      void UpdateComponent() 
      {
         
      }

      void OnPlayerBet(string _username, PlayerBetData betData)
      {
         if(!CompareUsername(_username))
            return;

         // Null bet data gives an empty type, which reaches the final else branch.
         string betTypeValue = (betData == null) ? string.Empty : betData.lastBetType.ToLower();
         bool onlyText = false;
         bool onlyImage = false;
            
			// Tests are substring matches taken in this order, so the first match wins. A type
			// such as "half" matches none and uses its own text as both color key and localization
			// key.
			if(betTypeValue.Contains("check"))
         {
            if(betColors != null)
            {
               lastBetColor.Value = betColors.GetColor("check", System.StringComparison.InvariantCultureIgnoreCase);
            }
          
            lastBetType.Value = Localization.GetString("check_btn", "Check");
            // Check and fold show no amount; the amount is forced to 0 below.
            onlyImage = true;
         }
         else if(betTypeValue.Contains("bet"))
         {
            if(betColors != null)
            {
               lastBetColor.Value = betColors.GetColor("bet", System.StringComparison.InvariantCultureIgnoreCase);
            }
            
				lastBetType.Value = Localization.GetString("bet_btn", "Bet");
         }
         else if(betTypeValue.Contains("bring_in"))
         {
            if(betColors != null)
            {
               lastBetColor.Value = betColors.GetColor("bet", System.StringComparison.InvariantCultureIgnoreCase);
            }
            lastBetType.Value = Localization.GetString("bring_in", "Bring-In"); 
         }
         else if(betTypeValue.Contains("call"))
         {
            // A call that leaves the seat with zero balance is labeled All-In.
            if(seat.balance.Value == 0)
            {
               if(betColors != null)
               {
                  lastBetColor.Value = betColors.GetColor("all-in", System.StringComparison.InvariantCultureIgnoreCase);
               } 

               lastBetType.Value = Localization.GetString("all_in", "All-In");
            }
            else 
            {
               if(betColors != null)
               {
                  lastBetColor.Value = betColors.GetColor("call", System.StringComparison.InvariantCultureIgnoreCase);
               }

               lastBetType.Value = Localization.GetString("call_btn", "Call");
            }
         }
         else if(betTypeValue.Contains("raise"))
         {
            if(betColors != null)
            {
               lastBetColor.Value = betColors.GetColor("raise", System.StringComparison.InvariantCultureIgnoreCase);
            }

            lastBetType.Value = Localization.GetString("raise_btn", "Raise");
         }
         else if(betTypeValue.Contains("fold"))
         {
            if(betColors != null)
            {
               lastBetColor.Value = betColors.GetColor("fold", System.StringComparison.InvariantCultureIgnoreCase);
            }
            
            lastBetType.Value = Localization.GetString("fold_btn", "Fold"); 
            onlyText = true;
         }
         else
         {
            if(betColors != null)
            {
               lastBetColor.Value = betColors.GetColor(betTypeValue, System.StringComparison.InvariantCultureIgnoreCase);
            }

            lastBetType.Value = Localization.GetString(betTypeValue);
         }


         if(!onlyText && !onlyImage)
         {
            // With null bet data this access throws, and the amount falls back to 0.
            try
            {
               lastBetAmount.Value = betData.lastBetAmount;
            }
            catch (System.Exception)
            {
               lastBetAmount.Value = 0;
            }
         }
         else
         {
            lastBetAmount.Value = 0;
         }

         // The bet is shown when there is a label or a positive amount.
         showLastBet.Value = (lastBetType.Value.IsNotEmpty() || lastBetAmount.Value > 0);

         if (betChipsStacks != null && betChipsStacks.Length > 0)
         {
            UpdateChipsStack(lastBetAmount.Value);
         }

         if(playSounds)
         {
            AudioClip clip = null;
            if(seat.isMine.Value)
            {
               clip = BetSounds.instance.GetClip(betTypeValue, BetSounds.ClipType.ChipsMine);
            }

            if(clip == null)
            {
					clip = BetSounds.instance.GetClip(betTypeValue, BetSounds.ClipType.Chips);
            }

            if(clip != null)
            {
					AudioPlayer.PlaySFX(clip);
            }
         }
      }

      private void OnBettingRoundOver()
      {
         ChipsStacksToCentre();
      }
      
      /// <summary>
      /// Rebuilds the chip stacks for an amount; zero or less hides the container. Example: 1250
      /// gives 1×1000 (index 6, stack 0), 2×100 (index 4, stack 1) and 1×50 (index 3, stack 0).
      /// Each chip sits 6 units above the chips already in its stack.
      /// </summary>
      public void UpdateChipsStack(double newBetAmount)
      {
         double newAmtBal = newBetAmount;
         int stackIndex = 0;
         float chipDistance = 6f;
         int chipCount = 0;
         for(int i = 0; i < betChipsStacks.Length; i++)
         {
            // The loop relies on OPool.Despawn moving the child out of the stack; otherwise
            // childCount would never drop.
            while(betChipsStacks[i].childCount > 0)
            {
               OPool.Despawn("chips", betChipsStacks[i].GetChild(0));
            }
         }

         if(newBetAmount <= 0)
         {
            // The grandparent of the first stack is the container that is shown or hidden as a
            // whole.
            betChipsStacks[0].parent.parent.gameObject.SetActive(false);
            return;
         }
         else
         {
            betChipsStacks[0].parent.parent.gameObject.SetActive(true);
         }

         // Every stack is hidden first, and only stacks that receive chips are shown again.
         for(int i = 0; i < betChipsStacks.Length; i++)
         {
            betChipsStacks[i].gameObject.SetActive(false);
         }

         for(int i = (chipsAvailable.Count - 1); i >= 0; i--)
         {
            chipCount = (int)(newAmtBal / chipsAvailable[i]);
            // The remainder is a double modulo, so a fractional part below 1 spawns no chip.
            newAmtBal = newAmtBal % chipsAvailable[i];
            if(chipCount > 0)
            {
               // Stacks are chosen by denomination index mod 3 and fall back to stack 0 when fewer
               // stacks exist.
               stackIndex = i % 3;
               if(stackIndex >= betChipsStacks.Length)
                  stackIndex = 0;
               try
               {
                  betChipsStacks[stackIndex].gameObject.SetActive(true);
               }
               catch (System.Exception)
               {
                  Debug.LogErrorFormat("gp: {0} ci:{1} | si: {2}", gameObject.name, transform.parent.GetSiblingIndex(), stackIndex);
               }
               for(int j = 0; j < chipCount; j++)
               {
                  Transform trans = OPool.Spawn("chips", "chip" + chipsAvailable[i].ToString(), new Vector3(0f, betChipsStacks[stackIndex].childCount * chipDistance, 0f), betChipsStacks[stackIndex]);
                  trans.localScale = new Vector3(1f, 1f, 1f);
               }
            }
         }
   
         // Stops the previous slide so two interpolations do not drive the same transform.
         if(anim != null)
         {
            anim.Stop();
         }
   
         // -Normalize(0 - p) equals Normalize(p), so the start point lies 30 units out along the
         // direction from the world origin to the container, and the stacks slide to zero over
         // 0.2.
         Vector3 start = (-Vector3.Normalize(Vector3.zero - betChipsStacks[0].parent.parent.position)) * 30f;
         Vector3 end = Vector3.zero;
      
         anim = new Interpolate.Position(betChipsStacks [0].parent, start, end, 0.2f, true, null);
      }
      
      public void ChipsStacksToCentre()
      {
         // Returns when there is no first stack or no pot transform.
         if(!(betChipsStacks.HasItem(0) && potTransform != null))
         {
            return;
         }
         showLastBet.Value = false;

         // With nothing bet there is nothing to animate, so the stacks are cleared at once.
         if (lastBetAmount.Value <= 0)
         {
            UpdateChipsStack(0);
            return;
         }

         // Each stack's parent travels to the pot over 0.6, and the same 0.6 delay then clears the
         // chips and hides the container.
         for(int i = 0; i < betChipsStacks.Length; i++)
         {
            new Interpolate.Position(betChipsStacks[i].parent, betChipsStacks[i].parent.position, potTransform.position, 0.6f, false, null);
         }

         Delayed.Function(()=>
         {
            UpdateChipsStack(0);
         }, 0.6f);
      }
   }
}
