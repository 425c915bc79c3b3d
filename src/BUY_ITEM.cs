/*
 * Lists the purchasable shop items and boosts as a serializable enum numbered from zero.
 */
using System;
using UnityEngine;

[Serializable]
public enum BUY_ITEM {
	MEAT,
	IMMORTALITY,
	LIFE,
	POWER,
	REBORN,
	LEVEL,
	MACHINE,
    ADVERTISEMENT,
    ADDITIONALLIFE,
    DOUBLE_JUMP, 
    SLOW_MONTION, 
    TOUGH_SKIN
}
