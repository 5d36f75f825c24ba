// Stand-in for the Android native Google+ button (AN_PlusButton, AN_PlusBtnSize, AN_PlusBtnAnnotation):
// keeps its settings and whether it shows; Click() is the host's tap, raised only while it shows.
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

    public string url { get; private set; }
    public AN_PlusBtnSize size { get; private set; }
    public AN_PlusBtnAnnotation annotation { get; private set; }
    public TextAnchor gravity { get; private set; }
    public int x { get; private set; }
    public int y { get; private set; }
    public bool IsShowed { get; private set; }
    public int refreshCount { get; private set; }

    public AN_PlusButton(string url, AN_PlusBtnSize size, AN_PlusBtnAnnotation annotation)
    {
        this.url = url;
        this.size = size;
        this.annotation = annotation;
    }

    public void SetGravity(TextAnchor gravity)
    {
        this.gravity = gravity;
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
        refreshCount++;
    }

    public void Click()
    {
        if (IsShowed && ButtonClicked != null) ButtonClicked();
    }
}
