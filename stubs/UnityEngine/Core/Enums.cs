// Stand-in for UnityEngine (the Unity engine): the enums LogType, RuntimePlatform, SystemLanguage.
namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public enum SystemLanguage
    {
        English,
        French,
        German,
        Italian,
        Polish,
        Portuguese,
        Russian,
        Spanish,
        Turkish
    }
}
