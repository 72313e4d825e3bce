/*
 * Declares shared game enums with default integer values starting at zero: readiness, direction,
 * ability kind, open state, compression axis, party group, pickup, item, movement axis, game state
 * and emotion group.
 */
using UnityEngine;

public enum Status
{
    /// <summary>
    /// As the first member, Ready is 0, so an unassigned Status field reads as Ready.
    /// </summary>
    Ready,
    NotReady
}

public enum Shift
{
    Right,
    Left
}

public enum AbilitiesType
{
    Stat,
    Skill
}

public enum State
{
    Open,
    Close
}

public enum CompressMode
{
    Width,
    Height
}

public enum PartyGroup
{
    Ally,
    Enemy,
    NPC,
    /// <summary>
    /// None is last (value 3), so an unassigned PartyGroup reads as Ally, not None.
    /// </summary>
    None
}

public enum PickType
{
    DNA,
    EXP,
    LVLUP,
    None
}

public enum ItemType
{
    Plankton,
    PlanktonTutorial,
    BacterioPlayer,
    BacterioBot,
    Bottle,
    DNA,
    UIBACTERIO,
    Effect,
    SIMPLESHOT,
    SPELLSHOT
}

public enum Movement
{
    horizontal,
    vertical
}

public enum StateGame
{
    Loading,
    Play,
    End,
    Tutorial,
    Leave,
    None
}

public enum EmotionGroup
{
    Hi,
    Compliment,
    Jeer,
    Danger,
    Troll,
    None,

}
