/*
 * Two sub-item kinds; Clip is 0, so it is the default value.
 */
using UnityEngine;

public enum AudioSubItemType {
    Clip,
    Item,
}
