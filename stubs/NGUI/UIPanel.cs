// Stand-in for NGUI (Tasharen UI library): UIPanel.
public class UIPanel : UIRect
{
    public int depth;

    private float _alpha = 1f;

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = value; }
    }
}
