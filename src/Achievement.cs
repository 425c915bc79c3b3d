/*
 * Defines the achievement record with its goal and category enums, plus a handler delegate of the
 * standard sender-and-EventArgs shape.
 */
using System;
using UnityEngine;
using Stream = System.IO.Stream;
using StreamReader = System.IO.StreamReader;
using XmlSerializer = System.Xml.Serialization.XmlSerializer;
using XmlNode = System.Xml.XmlNode;

[Serializable]
public enum Goal { MEAT, FRIEND, TROPHY, ENEMY, NO_COLLISION, BOSS, SPEND, PASS_LVL, METERS, TIME };
[Serializable]
public enum Category { MEAT, SOCIAL, TIME, VS, GAME };

public delegate void ChangeEventHandler(object sender, EventArgs e);

/// <summary>
/// Being a struct, an Achievement taken from a list is a copy, so setting Obtained on it changes
/// the stored record only once the copy is written back.
/// </summary>
[Serializable]
public struct Achievement
{
    public bool Obtained;
    public bool wasShownToUser;
    public int ID;
    public int rank;
    public string title;
    public string description;
    public Category type;
    public int reward_count;
    public Goal goal_id;
    public int goal_count;
};
