// Stand-in for NGUI (Tasharen UI library): UIWidget and its kinds (UIBasicSprite, UISprite, UITexture, UILabel).
using UnityEngine;

public class UIWidget : UIRect
{
    public delegate void OnDimensionsChanged();

    public OnDimensionsChanged onChange;
    public int depth;

    private Color _color = Color.white;
    private int _width = 100;
    private int _height = 100;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public override float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public int width
    {
        get { return _width; }
        set { SetDimensions(value, _height); }
    }

    public int height
    {
        get { return _height; }
        set { SetDimensions(_width, value); }
    }

    public Bounds CalculateBounds()
    {
        return new Bounds(Vector3.zero, new Vector3(_width, _height, 0f));
    }

    /// <summary>
    /// Sizes are stored as given, with no lower bound, unlike NGUI, which keeps a widget at least
    /// its minWidth and minHeight.
    /// </summary>
    public void SetDimensions(int w, int h)
    {
        if (w == _width && h == _height)
        {
            return;
        }
        _width = w;
        _height = h;
        if (onChange != null)
        {
            onChange();
        }
    }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
    public string text = "";
}
