/*
 * Maps bet types to colors through an editable ScriptableObject asset. GetColor returns the color
 * of the first collection entry with the requested bet type, and otherwise the fallback entry's
 * color, so fallback must be assigned for any type missing from the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoRix
{
    [CreateAssetMenu(fileName = "BetViewColorResources", menuName = "QuavoRix/BetView/ColorResources", order = 100)]
    public class BetViewColorResources : ScriptableObject
    {
        [Serializable]
        public class ColorResource
        {
            public BetType betType;
            public Color color;
        }

        public ColorResource fallback;
        public List<ColorResource> collection = new List<ColorResource>();

        public Color GetColor(BetType _betType)
        {
            var _r = this.collection.Find(x => x.betType == _betType);
            if (_r == null)
            {
                _r = this.fallback;
            }
            return _r.color;
        }
    }
}
