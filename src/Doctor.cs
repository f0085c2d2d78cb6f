/*
 * Declares two enumerations: five doctor states ending with NONE, and two actions.
 */
using UnityEngine;

public enum DOCTORSTATES
{
    WALKING,
    CHECKING,
    INSPECTING,
    MOVINGSTRETCHER,
    NONE
}

public enum DOCTORACTION
{
    CHECK,
    TAKE
}
