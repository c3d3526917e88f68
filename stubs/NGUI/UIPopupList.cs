// Stand-in for NGUI (Tasharen UI library): UIPopupList, a drop-down list of strings.
using System.Collections.Generic;

public class UIPopupList : UIWidgetContainer
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string _value;

    public string value
    {
        get { return _value; }
        set
        {
            if (_value == value)
            {
                return;
            }
            _value = value;
            EventDelegate.Execute(onChange);
        }
    }
}
