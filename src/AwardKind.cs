/*
 * Names the kinds of award a player can receive, numbered from zero.
 */
using UnityEngine;
using DinoRunner;

public enum AwardKind
{ 
    Meat,
    VS_Power,
    Extra_Life,
    Indestructibility,
    Lots
}
