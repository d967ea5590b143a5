/*
 * Skin unlock kinds; None is 0 and so the default value.
 */
using UnityEngine;

public enum SkinType
{
    None,
    BossUnlock,
    GemUnlock,
}
