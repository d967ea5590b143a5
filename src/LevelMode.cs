/*
 * Level modes; None, with value 0, is the default when unset.
 */
using UnityEngine;

public enum LevelMode
{
    None,
    BossMode,
    BonusMode,
}
