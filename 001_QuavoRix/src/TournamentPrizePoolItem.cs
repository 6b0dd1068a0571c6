/*
 * Holds the display fields of one prize pool row.
 */
using UnityEngine;

public class TournamentPrizePoolItem : MonoBehaviour
{
    public uString  rank;
    public uNumber  amount;
    public uNumber  rate;
    public uString  player;
}
