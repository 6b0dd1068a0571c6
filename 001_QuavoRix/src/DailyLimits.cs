/*
 * Holds three static chip counters shared across the game for daily win and loss limits, each
 * under its own session key and starting at zero.
 */
using System;
using Sfs2X.Entities.Data;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DailyLimits
{
    public static SessionVar<Double> TodayWonChips = new SessionVar<Double>("dl_ToWoCh", 0);
    public static SessionVar<Double> AvailableChipsToLose = new SessionVar<Double>("dl_AvChLo", 0.0);
    public static SessionVar<Double> TotalChipsLoseLimit = new SessionVar<Double>("dl_ToChLo", 0);
}
