/*
 * Chooses no fog, plain colour fog or directional fog.
 */
using UnityEngine;

public enum TOD_FogType
{
    None = 0,
    Color = 1,
    Directional = 2
}
