/*
 * Holds sky settings: cloud, mesh, star and sky shading quality, colour output, range and space,
 * and how the moon and stars are positioned. Every value is set explicitly, with Auto at zero for
 * colour range and colour space.
 */
using UnityEngine;

public enum TOD_CloudQualityType
{
    Low = 0,
    Medium = 1,
    High = 2
}

public enum TOD_ColorOutputType
{
    Raw = 0,
    Dithered = 1
}

public enum TOD_ColorRangeType
{
    Auto = 0,
    HDR = 1,
    LDR = 2
}

public enum TOD_ColorSpaceType
{
    Auto = 0,
    Linear = 1,
    Gamma = 2
}

public enum TOD_MeshQualityType
{
    Low = 0,
    Medium = 1,
    High = 2
}

public enum TOD_MoonPositionType
{
    OppositeToSun = 0,
    Realistic = 1
}

public enum TOD_SkyQualityType
{
    PerVertex = 0,
    PerPixel = 1
}

public enum TOD_StarQualityType
{
    Low = 0,
    Medium = 1,
    High = 2
}

public enum TOD_StarsPositionType
{
    Static = 0,
    Rotating = 1
}
