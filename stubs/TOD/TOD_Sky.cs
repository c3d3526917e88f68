// Stand-in for TOD (Time of Day): the sky component and its parameter objects; it keeps the values set on it and turns its sun with the hour.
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

    /// <summary>
    /// The sun, whose forward is the sunlight: it rises in the east at 6, stands overhead at 12 and sets in the west at 18.
    /// </summary>
    public Transform SunTransform;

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

    private void Update()
    {
        if (SunTransform != null)
        {
            SunTransform.localRotation = Quaternion.Euler((Cycle.Hour - 6f) * 15f, -90f, 0f);
        }
    }
}
