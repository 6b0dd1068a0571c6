/*
 * Adds a game type field to DynamicOption, left Undefined unless set.
 */
using UnityEngine;

public class GameSelectionOption : DynamicOption
{
    public GameStatics.GameType gameType = GameStatics.GameType.Undefined;
}
