// Stand-in for NGUI (Tasharen UI library): EventDelegate, a callback kept in a list.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback _callback;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    public void Execute()
    {
        if (_callback != null)
        {
            _callback();
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    /// <summary>
    /// Unlike NGUI, no delegate here can be one-shot, so none is removed after it runs.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        foreach (var del in list.ToArray())
        {
            del.Execute();
        }
    }
}
