/*
 * Monster tiers, from Normal at 0 up to BigBoss at 3.
 */
using UnityEngine;

public enum MonsterType
{
    Normal,
    MiniBoss,
    Boss,
    BigBoss,
}
