/*
 * Holds localization keys, fallback text and range text for each bet type in an editable asset.
 * GetResource picks the first entry for the bet type, or the fallback entry if there is none. The
 * name and range getters all read from that chosen entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoRix
{
    [CreateAssetMenu(fileName = "BetViewStringResources", menuName = "QuavoRix/BetView/StringResources", order = 100)]
    public class BetViewStringResources : ScriptableObject
    {
        [Serializable]
        public class StringResource
        {
            public BetType betType;
            public string fullNameKey;
            public string fullNameFallback;
            public string shortNameKey;
            public string shortNameFallback;
            public string normalRange;
            public string powerRange;
        }

        public StringResource fallback;
        public List<StringResource> collection = new List<StringResource>();

        public StringResource GetResource(BetType _betType)
        {
            var _r = this.collection.Find(x => x.betType == _betType);
            if (_r == null)
            {
                _r = this.fallback;
            }
            return _r;
        }

        public string GetFullName(BetType _betType)
        {
            var _r = GetResource(_betType);
            // An empty key means the text is not localized, so the fallback text is returned as is
            // without consulting Localization.
            if (string.IsNullOrEmpty(_r.fullNameKey))
            {
                return _r.fullNameFallback;
            }
            return Localization.GetString(_r.fullNameKey, _r.fullNameFallback);
        }
        
        public string GetShortName(BetType _betType)
        {
            var _r = GetResource(_betType);
            if (string.IsNullOrEmpty(_r.shortNameKey))
            {
                return _r.shortNameFallback;
            }
            return Localization.GetString(_r.shortNameKey, _r.shortNameFallback);
        }

        public string GetRange(BetType _betType, BallType _ball)
        {
            // The range is chosen by ball: Normal reads normalRange, Power reads powerRange, and
            // any other ball returns an empty string without a lookup.
            switch (_ball)
            {
                case BallType.Normal:
                    return GetResource(_betType).normalRange;
                case BallType.Power:
                    return GetResource(_betType).powerRange;
                default:
                    return string.Empty;
            }
        }
    }
}
