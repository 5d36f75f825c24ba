// Stand-in for the Android native Google+ button (AN_PlusButton, AN_PlusBtnSize, AN_PlusBtnAnnotation):
// keeps its position and whether it shows; Click() is the host's tap, raised only while it shows.
using System;
using UnityEngine;

public enum AN_PlusBtnSize
{
    SIZE_STANDARD
}

public enum AN_PlusBtnAnnotation
{
    ANNOTATION_BUBBLE
}

public class AN_PlusButton
{
    public event Action ButtonClicked;

    public int x { get; private set; }
    public int y { get; private set; }
    public bool IsShowed { get; private set; }

    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
    {
    }

    public void SetGravity(TextAnchor gravity)
    {
    }

    public void SetPosition(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public void Show()
    {
        IsShowed = true;
    }

    public void Hide()
    {
        IsShowed = false;
    }

    public void Refresh()
    {
    }

    public void Click()
    {
        if (IsShowed && ButtonClicked != null) ButtonClicked();
    }
}
