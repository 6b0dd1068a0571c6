/*
 * Resolves a sprite for a bet type and ball from an editable asset list, falling back to the
 * fallback entry's sprite when no entry matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace QuavoRix
{
    [CreateAssetMenu(fileName = "BetViewSpriteResources", menuName = "QuavoRix/BetView/SpriteResources", order = 100)]
    public class BetViewSpriteResources : ScriptableObject
    {
        [Serializable]
        public class SpriteResource
        {
            public BallType ball;
            public BetType betType;
            public Sprite sprite;
        }

        public SpriteResource fallback;
        public List<SpriteResource> collection = new List<SpriteResource>();

        public Sprite GetSprite(BetType _betType, BallType _ball = BallType.None)
        {
            var _r = this.collection.Find(x => {
                // None on either side acts as a wildcard. If the query ball or entry ball is None,
                // only bet types are compared; otherwise, if either bet type is None, only balls
                // are compared. Example: querying (Even, Power) matches (None ball, Even), (Power,
                // None bet) or (Power, Even), whichever comes first in the list.
                if (_ball == BallType.None|| x.ball == BallType.None)
                {
                    return x.betType == _betType;
                }
                else if (_betType == BetType.None || x.betType == BetType.None)
                {
                    return x.ball == _ball;
                }
                else
                {
                    return x.betType == _betType && x.ball == _ball;
                }
                 });
            if (_r == null)
            {
                _r = this.fallback;
            }
            return _r.sprite;
        }
    }
}
