/*
 * Keeps a poker table's pot display in step with server data. Each pot is a PotData entry: index 0
 * is the main pot and higher indices are duplicated side pots. UpdatePots builds or reuses entries
 * from a single amount, an amount array or an SFSObject, and writes each amount and index into its
 * labels. AddToLastPot grows the newest pot, and the chip stack follows the summed total. At hand
 * end, StopPotDistributionAnimation resets pooled objects and fades, and PotDistAnim_c flies one
 * spawned element per winner from each pot to that winner's seat.
 */
using Interpolate;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GamePot : MonoBehaviour
{
    /// <summary>
    /// A label field stays null when its expected child is missing, so every label write checks for
    /// null first.
    /// </summary>
    [Serializable]
    public class PotData
    {
        public int i;
        public double amount;
        public string[] players;
        public string[] winnerPlayers;
        public double[] playersWinAmount;

        public Transform transform;
        public Text indexText;
        public Text amtText;
        public TextMeshProUGUI indexTextPro;
        public TextMeshProUGUI amtTextPro;
    }
    public List<PotData> pots = new List<PotData>();

    public Transform potsParent;
    public Transform sidePotPrefab;
    public Transform mainPotTransform;

    public Text potPopupText;

    public ChipsStack potChips;

    public double totalPotAmount;

    /// <summary>
    /// Recomputes the sum on each read and stores it in totalPotAmount as a side effect; pots of
    /// 300 and 120 give 420.
    /// </summary>
    public double currentPotAmount
    {
        get
        {
            totalPotAmount = 0;
            for (int i = 0; i < pots.Count; i++)
                totalPotAmount += pots[i].amount;

            return totalPotAmount;
        }
    }

    /// <summary>
    /// Spawned pool objects are tracked so StopPotDistributionAnimation can despawn them to the
    /// "common" pool.
    /// </summary>
    public List<Transform> distAnimObjs = new List<Transform>();

    public List<UICanvasGroupFade> distAnims = new List<UICanvasGroupFade>();

    Coroutine disAnimCr;
    

    /// <summary>
    /// Only index 0 is updated, so side pots from earlier calls are left untouched.
    /// </summary>
    public void UpdatePots(double mainPotAmount)
    {
        UpdatePots(new double[] { mainPotAmount }, new string[0]);
    }

    /// <summary>
    /// Prefers the "roundPots" array with its "roundPotsPlayers"; when that array is empty it falls
    /// back to "mainPot", then "potAmount", then 0.
    /// </summary>
    public void UpdatePots(SFSObject dataObj)
    {
        double[] potsAmount = dataObj.GetDoubleArraySafe("roundPots");
        string[] potsPlayers = dataObj.GetUtfStringArraySafe("roundPotsPlayers", potsAmount.Length);

        if (potsAmount.Length == 0)
        {
            if(dataObj.ContainsKey("mainPot"))
                UpdatePots(dataObj.GetDoubleSafe("mainPot"));
            else if(dataObj.ContainsKey("potAmount"))
                UpdatePots(dataObj.GetDoubleSafe("potAmount"));
            else
                UpdatePots(0);
        }
        else
            UpdatePots(potsAmount, potsPlayers);
    }
    /// <summary>
    /// Existing entries are reused by index, and a side pot is created only at index pots.Count.
    /// For amounts [300, 120] on a fresh table, index 0 binds the main pot and index 1 duplicates
    /// sidePotPrefab. Entries past the array length are not removed here.
    /// </summary>
    public void UpdatePots(double[] potsAmount, string[] potsPlayers)
    {
        if (pots.Count == 0)
        {
            //create main pot
            pots.Add(new PotData());
            pots[0].transform = mainPotTransform;
            pots[0].amtText = pots[0].transform.GetChild(1).GetChild(1).GetComponent<Text>();
        }

        // An empty array means no pot: side pots are destroyed and the main pot is zeroed with
        // empty player lists.
        if (potsAmount.Length == 0)
        {
            ClearSidePots();
            pots[0].amount = 0;
            pots[0].amtText.text = "0";
            pots[0].winnerPlayers = new string[0];
            pots[0].players = new string[0];
            return;
        }

        for (int i = 0; i < potsAmount.Length; i++)
        {
            if (i > pots.Count)
                break;
            // With exactly one player string, the loop exits before touching any pot, so the
            // amounts already shown remain.
            if (potsPlayers.Length == 1)
                break;

            if (i == pots.Count)
            {
                //create side pot
                pots.Add(new PotData());
                pots[i].transform = sidePotPrefab.Duplicate(potsParent);
                pots[i].transform.localScale = Vector3.one;
                pots[i].transform.gameObject.SetActive(true);

                // GetChild throws when the expected child is missing. Each lookup is wrapped
                // separately, so one missing label leaves only that field null.
                try
                {
                    pots[i].amtText = pots[i].transform.GetChild(1).GetChild(3).GetComponent<Text>();
                }
                catch { }
                
                try
                {
                    pots[i].indexText = pots[i].transform.GetChild(1).GetChild(1).GetComponent<Text>();
                }
                catch { }
                
                try
                {
                    pots[i].amtTextPro = pots[i].transform.GetChild(1).GetChild(1).GetComponent<TextMeshProUGUI>();
                }
                catch { }
            }

            pots[i].i = i;
            pots[i].amount = potsAmount[i];
            // Every pot gets the same potsPlayers array reference. Winners are cleared, so
            // PotDistAnim_c skips these pots until winner data is set again.
            pots[i].players = potsPlayers;
            pots[i].winnerPlayers = null;
            pots[i].playersWinAmount = null;

            if (pots[i].amtText != null)
                pots[i].amtText.text = pots[i].amount.ToFormattedString();
            if (pots[i].amtTextPro != null)
                pots[i].amtTextPro.text = pots[i].amount.ToFormattedString();

            if (pots[i].indexText != null)
                pots[i].indexText.text = pots[i].i.ToString();
            if (pots[i].indexTextPro != null)
                pots[i].indexTextPro.text = pots[i].i.ToString();
        }
    }

    public void AddToLastPot(double amount)
    {
        PotData pot = null;
        if (pots.Count > 0)
            pot = pots[pots.Count - 1];

        if (pot != null)
        {
            pot.amount += amount;
            if (pot.amtText != null)
                pot.amtText.text = pot.amount.ToFormattedString();
            if (pot.amtTextPro != null)
                pot.amtTextPro.text = pot.amount.ToFormattedString();
            AnimatePop(pot);
        }
    }

    /// <summary>
    /// Resets any running distribution first, so only one distribution coroutine runs at a time.
    /// </summary>
    public void AnimatePotDistribution(GameTable table)
    {
        StopPotDistributionAnimation();
        disAnimCr = StartCoroutine(PotDistAnim_c(table));
    }

    /// <summary>
    /// Despawns the pooled elements and stops all fades. It then registers a fresh 1-to-0 fade over
    /// 0.5 for each pot's CanvasGroup, adding a CanvasGroup to a pot that has none.
    /// </summary>
    public void StopPotDistributionAnimation()
    {
        if (disAnimCr != null)
            StopCoroutine(disAnimCr);

        for (int i = 0; i < distAnimObjs.Count; i++)
        {
            OPool.Despawn("common", distAnimObjs[i]);
        }
        for (int i = 0; i < distAnims.Count; i++)
        {
            distAnims[i].Stop();
        }
        distAnimObjs.Clear();
        distAnims.Clear();
        for (int i = 0; i < pots.Count; i++)
        {
            CanvasGroup cg = null;
            try
            {
                cg = pots[i].transform.GetComponent<CanvasGroup>();
            }
            catch { cg = pots[i].transform.gameObject.AddComponent<CanvasGroup>(); }
            if (cg == null)
                cg = pots[i].transform.gameObject.AddComponent<CanvasGroup>();

            distAnims.Add(new UICanvasGroupFade(cg, 1, 0, 0.5f));
        }
    }
    /// <summary>
    /// Each winner of a pot gets one element: "TotalPot" for the main pot, "SidePot" otherwise. The
    /// element is labelled with playersWinAmount[j], so that array must be at least as long as
    /// winnerPlayers. Its tween runs from the pot to the seat found by the winner's name, and the
    /// coroutine waits one second after each pot that has winners.
    /// </summary>
    IEnumerator PotDistAnim_c(GameTable table)
    {
        string potPrefab = string.Empty;

        for (int i = 0; i < pots.Count; i++)
        {
            if (pots[i].winnerPlayers != null)
            {
                for (int j = 0; j < pots[i].winnerPlayers.Length; j++)
                {
                    if(i == 0)
                        potPrefab = "TotalPot";
                    else
                        potPrefab = "SidePot";
                    
                    Transform t = OPool.Spawn("common", potPrefab, Vector3.zero, table.winnerPotElements, true);
                    distAnimObjs.Add(t);

                    UIElementsContainer uIElementsContainer = t.GetComponent<UIElementsContainer>();
                    uIElementsContainer.textComps[0].text = pots[i].playersWinAmount[j].ToFormattedString();

                    t.position = pots[i].transform.position;

                    uIElementsContainer.transformTweenComps[0].startPoint.valReference = pots[i].transform;
                    uIElementsContainer.transformTweenComps[0].endPoint.valReference = table.GetSeatFromName(pots[i].winnerPlayers[j]).transform;
                    
                    CanvasGroup cg = null;
                    try
                    {
                        cg = t.GetComponent<CanvasGroup>();
                    }
                    catch { cg = t.gameObject.AddComponent<CanvasGroup>(); }
                    if (cg == null)
                        cg = t.gameObject.AddComponent<CanvasGroup>();

                    distAnims.Add(new UICanvasGroupFade(cg, 1, 0, 1));

                    // Only the main pot copies its chip stack into the element; a missing
                    // ChipsStack child is ignored.
                    if (i == 0)
                    {
                        try
                        {
                            this.potChips.DuplicateTo(t.GetComponentInChildren<ChipsStack>(true));
                        }
                        catch 
                        {
                        }
                    }
                }

                yield return new WaitForSeconds(1);
            }
        }
    }

    public void AnimateSidePotSplit(LayoutElement le)
    {
        anims.Add(StartCoroutine(AnimateSidePotSplit_c(le)));
    }

    List<Coroutine> anims = new List<Coroutine>();

    public float duration = 0.5f;
    public AnimationCurve ease;

    /// <summary>
    /// Waits 0.1 seconds, then eases preferredWidth toward 115 using unscaled time, so it still
    /// runs when Time.timeScale is 0. It ends by setting exactly 115.
    /// </summary>
    IEnumerator AnimateSidePotSplit_c(LayoutElement le)
    {
        yield return new WaitForSeconds(0.1f);
        float t = 0;
        while (t < duration)
        {
            t += Time.unscaledDeltaTime;
            le.preferredWidth = Mathf.Lerp(le.preferredHeight, 115, ease.Evaluate((t / duration)));
            yield return null;
        }
        le.preferredWidth = 115;
    }

    public CurveTween popAnim;

    /// <summary>
    /// With no argument the last pot is used, which needs at least one pot. The running pop is
    /// ended before retargeting.
    /// </summary>
    public void AnimatePop(PotData pot = null)
    {
        if (pot == null)
            pot = pots[pots.Count - 1];
        if (pot == null)
            return;

        popAnim.EndTween();
        popAnim.target = pot.transform;
        popAnim.StartTween();
    }

    public void UpdateChipsStack()
    {
        if (potChips != null)
            potChips.SetAmount(currentPotAmount);
    }

    public void UpdateChipsStack(double amt)
    {
        if (potChips != null)
            potChips.SetAmount(amt);
    }

    /// <summary>
    /// The empty update leaves only a zeroed main pot, so the chip stack is set to 0.
    /// </summary>
    public void ResetPots()
    {
        StopPotDistributionAnimation();

        UpdatePots(new double[0], new string[0]);
        UpdateChipsStack();
    }

    /// <summary>
    /// Walks children from last down to index 1, destroying each and removing pots[i]. Child i is
    /// taken as pots[i], and index 0, the main pot, is kept.
    /// </summary>
    public void ClearSidePots()
    {
        for (int i = potsParent.transform.childCount - 1; i > 0; i--)
        {
            Destroy(potsParent.GetChild(i).gameObject);
            pots.RemoveAt(i);
        }
    }

    /// <summary>
    /// Finds the tapped pot by transform reference and toasts its amount at that position.
    /// </summary>
    public void OnPotTapped(Transform t)
    {
        print(t.name);
        for (int i = 0; i < pots.Count; i++)
        {
            if (pots[i].transform == t)
            {
                Toast.Show(pots[i].amount.ToFormattedString(), 1, t.position);
                break;
            }
        }
    }
}
