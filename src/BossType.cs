/*
 * Lists the boss kinds; None is 0, so an unset value reads None.
 */
using UnityEngine;

public enum BossType
{
    None,
    Jason,
    Freddy,
}
