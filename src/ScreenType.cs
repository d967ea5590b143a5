/*
 * Screens are numbered from 1, so the default value 0 matches no member.
 */
using UnityEngine;

public enum ScreenType
{
    MenuScreen = 1,
    GameScreen = 2,
    MapScreen = 3,
}
