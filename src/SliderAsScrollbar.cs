using UnityEngine;
using UnityEngine.UI;

public class SliderAsScrollbar : MonoBehaviour 
{   				
	public Slider slider;					// This is the Slider we'll be using as a Puppet control
	public ScrollRect scrollRect;			// This is the ScrollRect we'll be changing
	public orientations orient;				// Vertical or Horizontal orientation

    public enum orientations
    {
        Vertical,
        Horizontal
    }
	
	public void ChangeScrollPos ()
    {
        if (orient == orientations.Vertical)
        	scrollRect.verticalNormalizedPosition = 1 - slider.value;
        else
            if (orient == orientations.Horizontal)
                scrollRect.horizontalNormalizedPosition = slider.value;
    }

    public void ChangeSliderPos()
    {
        // Inverse of ChangeScrollPos, so setting one from the other returns the same value.
        if (orient == orientations.Vertical)
            slider.value = 1 - scrollRect.verticalNormalizedPosition;
        else
            if (orient == orientations.Horizontal)
                slider.value = scrollRect.horizontalNormalizedPosition;
    }
}
