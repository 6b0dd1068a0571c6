/*
 * Animates poker chips flying into the pot and then from the pot to the winner. Awake reads chip
 * denominations from numeric sprite names. Each added or updated PlayerBetData then spawns chips
 * for its last bet amount, split into those denominations and flown from the bettor's seat to
 * random spots around the pot. When winners are announced, DistributeChips stacks the spawned
 * chips by denomination and moves the stacks to the first main-pot winner's seat. spawnedChips
 * carries the chips between these steps, and ClearChips empties it.
 */
using Logs;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Poker
{
    public class PotChips : MonoBehaviour
    {
        public SpriteCollection chipSprites;
        public CurveTween chipPrefab;
        public Vector2 spawnRange;
        public CurveTween distributeParent;

        public List<int> availableChips = new List<int>();
        public List<CurveTween> spawnedChips = new List<CurveTween>();

        /// <summary>
        /// DistributeChips shows each listed transform only while it has children.
        /// </summary>
        public Dictionary<string, Transform> distributeParentGroups = new Dictionary<string, Transform>();

        void Awake()
        {
            chipPrefab.gameObject.SetActive(false);
            // int.Parse throws on a sprite name that is not an integer, and that sprite is
            // skipped, so only numerically named sprites become denominations.
            for (int i = 0; i < chipSprites.sprites.Count; i++)
            {
                if (chipSprites.sprites[i] != null)
                {
                    try
                    {
                        int chipValue = int.Parse(chipSprites.sprites[i].name);
                        availableChips.Add(chipValue);
                    }
                    catch { }
                }
            }
            // AddChips splits amounts greedily and relies on this descending order, so the largest
            // denominations are tried first.
            availableChips.Sort();
            availableChips.Reverse();

            ClearChips();
        }

        void OnEnable()
        {
            if(PotsData.instance != null)
            {
                PotsData.instance.totalPotAmount.ValueChangedTo += OnPotAmountUpdated;
           }

            if (PlayersBetData.instance != null)
            {
                PlayersBetData.instance.ItemAdded += ChipsAddedToPot;
                PlayersBetData.instance.ItemUpdated += ChipsAddedToPot;
            }

            if(WinnersData.instance != null)
            {
                WinnersData.instance.WinnersAnnounced += WinnersAnnounced;
            }
        }

        void OnDisable()
        {
            if (PotsData.instance != null)
            {
                PotsData.instance.totalPotAmount.ValueChangedTo -= OnPotAmountUpdated;
            }

            if (PlayersBetData.instance != null)
            {
                PlayersBetData.instance.ItemAdded -= ChipsAddedToPot;
                PlayersBetData.instance.ItemUpdated -= ChipsAddedToPot;
            }

            if (WinnersData.instance != null)
            {
                WinnersData.instance.WinnersAnnounced -= WinnersAnnounced;
            }
        }

        void OnPotAmountUpdated(double amount)
        {
        }

        void ChipsAddedToPot(int indx, UICollectionItemDataBase data)
        {
            var betData = data as PlayerBetData;
            if (betData == null)
            {
                return;
            }
            Transform spawnPoint=null;
            // Any exception from the seat lookup is swallowed and leaves spawnPoint null, so the
            // chips then start from the pot itself.
            try
             {
             spawnPoint = SeatsInstantiator.instance.FindSeat(betData.username).transform;
            }
            catch { }
            if (spawnPoint == null)
            {
                spawnPoint = this.transform;
            }
            AddChips(betData.lastBetAmount, spawnPoint.position);
        }

        /// <summary>
        /// The found flag lets only the first main-pot winner collect the chips, because the
        /// iteration callback cannot stop the loop. With no main-pot winner, nothing is
        /// distributed.
        /// </summary>
        void WinnersAnnounced()
        {
            bool found = false;
            WinnersData.instance.IterateAllItems<WinnerData>(d =>
            {
                if (found) return;
                if (d.isMainPotWinner)
                {
                    found = true;
                    Transform collectPoint = null;
                    try
                    {
                        collectPoint = SeatsInstantiator.instance.FindSeat(d.username).transform;
                    }
                    catch { }
                    if (collectPoint == null)
                    {
                        collectPoint = this.transform;
                    }
                    DistributeChips(collectPoint.position);
                }
            });
        }

        void ClearChips()
        {
            // Destroys every child except the chip template and forgets the spawned chips. Unity's
            // Destroy takes effect at the end of the frame.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                if (transform.GetChild(i) != chipPrefab.transform)
                {
                    Destroy(transform.GetChild(i).gameObject);
                }
            }
            spawnedChips.Clear();
        }

        public void AddChips(double amount, Vector3 animateFromPosition)
        {
            // Once the pot holds more than five chips and a real bet arrives, chips picked by
            // Rand.GetBool(10) that have under 0.1 s of tween left are nudged 0.2 units away from
            // the incoming bet's position.
            if(spawnedChips.Count > 5 && amount > 0)
            {
                for (int i = 0; i < spawnedChips.Count; i++)
                {
                    if (Rand.GetBool(10))
                    {
                        var spawnedChip = spawnedChips[i];
                        if (spawnedChip.duration - spawnedChip.timeElapsed < 0.1f)
                        {
                            spawnedChip.space = CurveTween.Space.Global;
                            spawnedChip.startPoint.valAbsolute = spawnedChip.transform.position;
                            spawnedChip.endPoint.valAbsolute = spawnedChip.transform.position + Vector3.Normalize(spawnedChip.transform.position - animateFromPosition) * 0.2f;
                            // The nudged end point is clamped to a box around the pot: spawnRange
                            // scaled by lossyScale and divided by a Rand.GetFloat(1.9f, 2.5f)
                            // divisor on each side. For example, spawnRange.x 200, scale 1 and a
                            // divisor of 2 give ±100.
                            spawnedChip.endPoint.valAbsolute.x = Mathf.Clamp(spawnedChip.endPoint.valAbsolute.x , transform.position.x - spawnRange.x / Rand.GetFloat(1.9f, 2.5f) * transform.lossyScale.x, transform.position.x + spawnRange.x/ Rand.GetFloat(1.9f, 2.5f) * transform.lossyScale.x);
                            spawnedChip.endPoint.valAbsolute.y = Mathf.Clamp(spawnedChip.endPoint.valAbsolute.y, transform.position.y - spawnRange.y / Rand.GetFloat(1.9f, 2.5f) * transform.lossyScale.y, transform.position.y + spawnRange.y / Rand.GetFloat(1.9f, 2.5f) * transform.lossyScale.y);
                            // Each nudge waits half the old duration and then scales the duration
                            // again, so the chip's duration keeps changing over repeated nudges.
                            spawnedChip.initialDleay = spawnedChip.duration * 0.5f;
                            spawnedChip.duration *= Rand.GetFloat(0.5f, 0.9f);
                            spawnedChip.StartTween();
                        }
                    }
                }
            }

            // A zero amount returns before any chip is spawned, and the check above already kept
            // it from nudging chips.
            if (amount == 0)
            {
                return;
            }

            // Greedy split from the largest denomination. With denominations 100, 25, 5 and 1, an
            // amount of 137 gives one 100, one 25, two 5s and two 1s, and the loop stops once
            // nothing remains. A remainder smaller than the smallest denomination spawns no chip.
            int chips = 0;
            for (int i = 0; i < availableChips.Count; i++)
            {
                chips = (int)(amount / availableChips[i]);
                amount = amount - availableChips[i] * chips;
                if (chips > 0)
                {
                    for (int j = 0; j < chips; j++)
                    {
                        var spawnedChip = Instantiate(chipPrefab, transform);
                        spawnedChip.gameObject.SetActive(true);
                        // The chip is first placed at a random local spot around the pot, and that
                        // world position becomes the tween's end, so the chip flies from
                        // animateFromPosition to where it was placed.
                        spawnedChip.transform.localPosition = GetRandomPos();
                        print(spawnedChip.transform.localPosition);

                        spawnedChip.space = CurveTween.Space.Global;
                        spawnedChip.startPoint.valAbsolute = animateFromPosition;
                        spawnedChip.endPoint.valAbsolute = spawnedChip.transform.position;
                        spawnedChip.duration *= Rand.GetFloat( 0.5f, 1f);

                        spawnedChip.StartTween();

                        var img = spawnedChip.GetComponent<Image>();
                        if (img != null)
                        {
                            img.sprite = chipSprites.GetSprite(availableChips[i].ToString(), System.StringComparison.InvariantCultureIgnoreCase);
                        }
                        // The chip's name stores its denomination, and DistributeChips groups
                        // chips by that name.
                        img.gameObject.name = availableChips[i].ToString();
                        spawnedChips.Add(spawnedChip);
                    }
                }
                if (amount <= 0)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Picks a point in a disc whose radius is the smaller spawnRange side divided by 2 or 5,
        /// chosen by Rand.GetBool(10). Taking the square root of the radius factor spreads the
        /// points evenly over the disc's area instead of bunching them at the centre.
        /// </summary>
        Vector2 GetRandomPos()
        {
            var spawnArea = Mathf.Min(spawnRange.x, spawnRange.y) / (Rand.GetBool(10) ? 2 : 5);
            var angle = Rand.GetFloat(1f) * 2.0f * Mathf.PI;
            var radius = spawnArea * Mathf.Sqrt(Rand.GetFloat(1f));
            return new Vector2(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle));
        }

        public void DistributeChips(Vector3 animateToPosition)
        {
            Dictionary<string, List<CurveTween>> chipGroups = new Dictionary<string, List<CurveTween>>();

            for (int i = 0; i < spawnedChips.Count; i++)
            {
                if (chipGroups.ContainsKey(spawnedChips[i].gameObject.name))
                {
                    chipGroups[spawnedChips[i].gameObject.name].Add(spawnedChips[i]);
                }
                else
                {
                    chipGroups.Add(spawnedChips[i].gameObject.name, new List<CurveTween>() { spawnedChips[i] });
                }
            }

            // Old stacks are cleared, and the parent is reset to its local origin and full opacity
            // before new stacks are built.
            distributeParent.transform.ClearChildren();
            distributeParent.transform.localPosition = Vector3.zero;
            distributeParent.GetComponent<CanvasGroup>().alpha = 1;
            int count = 0;
            Transform chipStack = null;

            int w = (int)(chipPrefab.transform as RectTransform).sizeDelta.x;
            int h = (int)(chipPrefab.transform as RectTransform).sizeDelta.y;

            foreach (var chipGroup in chipGroups)
            {
                int sqrRows = (int)(Mathf.Sqrt(chipGroups.Count));
                int sqrCols = chipGroups.Count / sqrRows;

                float parentWidth = sqrRows * w;
                float parentHeight = sqrCols * h;

                count = 0;
                foreach (var item in chipGroup.Value)
                {
                    // A stack holds at most 11 chips, because count runs from 0 to 10. The next
                    // chip of the same denomination starts a new stack.
                    if (count > 10)
                    {
                        count = 0;
                    }
                    if (count == 0)
                    {
                        chipStack = new GameObject(item.name, typeof(RectTransform)).transform;
                        chipStack.SetParent(distributeParent.transform);
                        chipStack.localPosition = Vector3.zero;
                        chipStack.localScale = Vector3.one;
                    }
                    // Reparenting keeps the world position, so each chip animates in local space
                    // from where it lies to 5 units per chip in its stack. The first chip goes to
                    // y 5 and the second to y 10.
                    item.transform.SetParent(chipStack, true);
                    item.StopAnim();
                    item.space = CurveTween.Space.Local;
                    item.initialDleay = 0;
                    item.duration = 0.5f;
                    item.startPoint.valAbsolute = item.transform.localPosition;
                    item.endPoint.valAbsolute = new Vector3(0, 5 * chipStack.childCount, 0);
                    item.StartAnim();

                    count++;
                }
            }

            foreach (var item in distributeParentGroups)
            {
                item.Value.gameObject.SetActive(item.Value.childCount > 0);
            }

            // After a 0.5 s delay, which matches the chips' 0.5 s stacking, the whole group moves
            // in world space over 1 s to animateToPosition.
            distributeParent.space = CurveTween.Space.Global;
            distributeParent.initialDleay = 0.5f;
            distributeParent.duration = 1f;
            distributeParent.startPoint.valAbsolute = distributeParent.transform.position;
            distributeParent.endPoint.valAbsolute = animateToPosition;
            distributeParent.StopAnim();
            distributeParent.StartAnim();

            // The chips now sit under the stacks, not directly under this object, so ClearChips
            // mainly empties spawnedChips and later bets start from an empty list.
            ClearChips();
            AudioPlayer.PlaySFX("distributeChips");
        }

        /// <summary>
        /// Inspector values used by Test and Test1, which run AddChips and DistributeChips from
        /// testFromPosition.
        /// </summary>
        [Space]
        public double testAmount;
        public Transform testFromPosition;

        void Test()
        {
            AddChips(testAmount, testFromPosition.position);
        }
        void Test1()
        {
            DistributeChips(testFromPosition.position);
        }
    }
}
