/*
 * Door kinds numbered 0 to 4, with None as the default.
 */
using UnityEngine;

public enum DoorType
{
    None,
    Item_Door,
    Entrance,
    Level_Exit,
    Secret_Entrance,
}
