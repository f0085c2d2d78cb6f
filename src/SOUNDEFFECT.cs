/*
 * Lists eighteen sound effect identifiers numbered from zero in order; UITAP is passed to
 * PlayEffect for taps.
 */
using UnityEngine;


public enum SOUNDEFFECT
{
    UITAP,
    LEVELCOMPLETE,
    STARTENGINE,
    NOCOINS,
    ONUPGRADE,
    CARCRASH,
    TIMETRAVEL, 
    COUNTDOWN, 
    ADDXP,
    ADDCOIN,
    CARSTARF,
    ITEMUNLOCKED, 
    FAILED, 
    POWERUPPICKUP, 
    JUMP, 
    DYING,
    SIDEJUMP,
    SLIDE
}
