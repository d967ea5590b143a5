/*
 * Item kinds; None is 0 and the default for unset values.
 */
using UnityEngine;

public enum ItemType
{
    None,
    Score_Item,
    Health_Item,
    Key_Item,
    Gem_Item,
}
