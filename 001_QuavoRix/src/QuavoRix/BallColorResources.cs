using System;
using UnityEngine;

namespace QuavoRix
{
    [CreateAssetMenu(fileName = "BallColorResources", menuName = "QuavoRix/BallColorResources", order = 100)]
    public class BallColorResources : ScriptableObject
    {
        [Serializable]
        public class ColorRes
        {
            public BallType ballType;
            public int[] numbers;
            public Color color;
        }

        public ColorRes[] colors;

        /// <summary>
        /// Returns the color of the first entry of the ball's type whose list holds the number. An
        /// entry with no numbers is a fallback; a later fallback replaces an earlier one, and white
        /// is returned when no entry applies.
        /// </summary>
        public Color GetColor(BallType ballType, int number)
        {
            Color c = Color.white;
            foreach (ColorRes col in colors)
            {
                if (col.ballType != ballType) continue;
                if((col.numbers == null || col.numbers.Length == 0))
                {
                    c = col.color;
                }else if (col.numbers.Contains(number))
                {
                    c = col.color;
                    break;
                }
            }

            return c;
        }
    }
}
