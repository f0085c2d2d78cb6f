/*
 * Declares six enumerations for passenger and patient traits, animations and stop kinds, each
 * numbered from zero in declaration order.
 */
using UnityEngine;

public enum GENDER
{
    MALE,
    FEMALE
}

public enum INJURYTYPE
{
    MILD,
    SERIOUS,
    SEVERE
}

public enum MALETYPE
{
    BLACK,RED, BLUE
}

public enum PANIM
{
    SITTING_IDLE,
    STANDING_IDLE, 
    STANDUP,
    WALK
}

public enum STOPTYPE
{
    PICKUPPOINT,
    DESTINATION,
    BOTH,
    NONE
}

public enum EFFECTEDANIM
{
    MILDPAIN, SERIOUSPAIN, LAYINGBREATHLESS
}
