/*
 * Water quality levels numbered by rank, from Low 0 up to High 2.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0,
    }
}
