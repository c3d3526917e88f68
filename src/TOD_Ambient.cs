/*
 * Chooses the ambient light source type and whether reflections use a cubemap.
 */
using UnityEngine;

public enum TOD_AmbientType
{
    None = 0,
    Color = 1,
    Gradient = 2,
    Spherical = 3
}

public enum TOD_ReflectionType
{
    None = 0,
    Cubemap = 1
}
