/*
 * Binds a selected bet (bet type plus ball) to bound UI values. BetView shows one bet type: each
 * property setter stores the value and then calls UpdateView. UpdateView reads names, range text,
 * color and sprite from the optional resource assets and writes them into the bound uString,
 * uColor and uImage fields. BetView2 shows one or more bet types from a code string, joining their
 * names into one formatted label with the bet and win amounts. Writing the m_ fields directly, as
 * Unity serialization does, skips the refresh until UpdateView is called.
 */
using System;
using UnityEngine;

namespace QuavoRix
{
    [Serializable]
    public class BetView
    {
        public BallType m_betBall;

        public BallType betBall
        {
            get { return m_betBall; }
            set
            {
                m_betBall = value;
                UpdateView();
            }
        }

        public BetType m_betType;

        public BetType betType
        {
            get { return m_betType; }
            set
            {
                m_betType = value;
                UpdateView();
            }
        }

        public BetViewStringResources stringResources;
        public uString betName;
        public uString betNameShort;
        public uString range;

        public BetViewColorResources colorResources;
        public uColor betColor;

        public BetViewSpriteResources spriteResources;
        public uImage betImage;

        public uNumber betNum;
        public uBool isNone;

        public void UpdateView()
        {
            // isNone is refreshed even when no resource assets are assigned; any asset left null
            // leaves its outputs at their previous values.
            this.isNone.Value = this.betType == BetType.None;
            if (this.stringResources != null)
            {
                this.betName.Value = this.stringResources.GetFullName(this.betType);
                this.betNameShort.Value = this.stringResources.GetShortName(this.betType);
                // Range text also depends on the ball: only Normal and Power balls yield text, and
                // any other ball gives an empty string.
                this.range.Value = this.stringResources.GetRange(this.betType, this.betBall);
            }
            if (this.colorResources != null)
            {
                this.betColor.Value = this.colorResources.GetColor(this.betType);
            }
            if (this.spriteResources != null)
            {
                this.betImage.Value = this.spriteResources.GetSprite(this.betType,this.betBall);
            }
        }
    }

    [Serializable]
    public class BetView2
    {
        public string m_code;
        public string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                // The parser writes the type array and the ball through their backing fields, so
                // UpdateView runs once here rather than once per property.
                QuavoRixStatics.StringToBetType(value, out m_betTypes, out m_betBall);
                UpdateView();
            }
        }
        public BallType m_betBall;

        public BallType betBall
        {
            get { return m_betBall; }
            set
            {
                m_betBall = value;
                UpdateView();
            }
        }

        public BetType[] m_betTypes = new BetType[0];

        public BetType[] betTypes
        {
            get { return m_betTypes; }
            set
            {
                m_betTypes = value;
                UpdateView();
            }
        }

        public BetViewSpriteResources spriteResources;
        public uImage ballImage;

        public BetViewStringResources stringResources;
        public BetViewColorResources colorResources;

        public enum BetTypeNameRule
        {
            Full,
            ShortIfCombo,
            Short
        }
        
        public BetTypeNameRule betTypeNameRule;
        public bool capitalizeBetType;

        public string betTypeSeparator;

        [Tooltip("0: betType 1:betAmt 2: winAmt")]
        public string labelFormat = "{0}";

        public uNumber betAmount;
        public uNumber winAmount;
        public uString labelText;

        public Color betAmountColor = Color.white;
        public Color winAmountColor = Color.white;

        public uEnum_ResultType betResult;

        public uBool isNone;

        public void UpdateView()
        {
            if (this.spriteResources != null)
            {
                // Passing BetType.None makes the sprite lookup match entries that have a specific
                // ball on the ball alone, so this image follows the ball rather than the bet
                // types.
                this.ballImage.Value = this.spriteResources.GetSprite(BetType.None, this.betBall);
            }
            var sb = new System.Text.StringBuilder();
            var str = string.Empty;
            // Entries equal to None are skipped entirely: they get no name, no color and no
            // separator of their own.
            for (int i = 0; i < this.betTypes.Length; i++)
            {
                if (this.betTypes[i] != BetType.None)
                {
                    if (i > 0)
                    {
                        sb.Append(this.betTypeSeparator);
                    }
                    str = string.Empty;
                    
                    switch (this.betTypeNameRule)
                    {
                        case BetTypeNameRule.ShortIfCombo:
                            // Only entries other than None count, so a single bet padded with None
                            // gets its full name.
                            if (Array.FindAll(this.betTypes, b => b != BetType.None).Length>1)
                            {
                                // Example: with {Odd, High} the count is 2, so each entry falls
                                // through to Short.
                                goto case BetTypeNameRule.Short;
                            }
                            goto case BetTypeNameRule.Full;
                        case BetTypeNameRule.Full:
                            str+= this.stringResources.GetFullName(this.betTypes[i]);
                            break;
                        case BetTypeNameRule.Short:
                            str += this.stringResources.GetShortName(this.betTypes[i]);
                            break;
                    }
                    if (this.colorResources != null)
                    {
                        // Each name is colored on its own before joining, so a combo label carries
                        // one color per bet type, and the separator stays uncolored.
                        str = str.WithColorTag(this.colorResources.GetColor(this.betTypes[i]));
                    }
                    sb.Append(str);
                }
            }
            // Capitalization runs once over the whole joined text, after coloring, not on each
            // name.
            if (capitalizeBetType)
            {
                str = sb.ToString().ToUpper();
            }
            else
            {
                str = sb.ToString();
            }
            // labelFormat receives the joined names as {0}, the formatted bet amount as {1} and
            // the win amount as {2}, each amount wrapped in its own color. A format that uses only
            // {0} ignores the amounts. Example: "{0} x{1}" with names resolving to "Odd" gives
            // "Odd x" followed by the colored bet amount.
            this.labelText.Value = string.Format(this.labelFormat,
                str,
                this.betAmount.Value.ToFormattedString().WithColorTag(this.betAmountColor),
                this.winAmount.Value.ToFormattedString().WithColorTag(this.winAmountColor));
            this.isNone.Value = this.betTypes.GetSafe(0) == BetType.None;
        }
    }
}
