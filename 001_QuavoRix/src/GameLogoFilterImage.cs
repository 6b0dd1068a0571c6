/*
 * Writes its configured number into gameLogo each time it is enabled.
 */
using UnityEngine;

public class GameLogoFilterImage : MonoBehaviour
{
    public uNumber gameLogo;
    public int number;

    void OnEnable()
    {
        gameLogo.Value = number;
    }
}
