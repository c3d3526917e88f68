// Stand-in for TOD (Time of Day): the sky component and its parameter objects; it keeps the values set on it.
using UnityEngine;

public class TOD_CloudParameters
{
    public float Brightness;
    public float Coverage;
    public float Opacity;
    public float Size;
}

public class TOD_CycleParameters
{
    public float Hour = 12f;
}

public class TOD_DayParameters
{
    public float LightIntensity;
}

public class TOD_NightParameters
{
    public float LightIntensity;
}

public class TOD_Sky : MonoBehaviour
{
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_DayParameters Day = new TOD_DayParameters();
    public TOD_NightParameters Night = new TOD_NightParameters();

    public bool IsDay
    {
        get { return Cycle.Hour >= 6f && Cycle.Hour < 18f; }
    }

    public bool IsNight
    {
        get { return !IsDay; }
    }

    public Color FogColor
    {
        get { return IsDay ? new Color(0.7f, 0.75f, 0.8f, 1f) : new Color(0.05f, 0.05f, 0.1f, 1f); }
    }
}
