/*
 * Two difficulty modes; EasyMode is 0, so it is the default value.
 */
using UnityEngine;

public enum Difficulty
{
    EasyMode,
    ClassicMode,
}
