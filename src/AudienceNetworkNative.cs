/*
 * Fills Unity UI Text and Image fields, and optional materials, with the native ad data held by
 * AudienceNetworkNativeBase. The base class calls AssignData every frame and again when the ad
 * first counts as loaded. Any field left unassigned in the Inspector is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class AudienceNetworkNative : AudienceNetworkNativeBase {

    [Header("Implementor")]
    public Text titleLab;
    public Text socialContextLab;
    public Text buttonLab;
    public Image iconImage;
    public Image coverImage;

    public Material iconMaterial;
    public Material coverMaterial;

    public override void AssignData()
    {
        if (titleLab != null)
        {
            titleLab.text = title;
        }

        if (socialContextLab != null)
        {
            socialContextLab.text = socialContext;
        }

        if (buttonLab != null)
        {
            buttonLab.text = buttonText;
        }

        if (iconImage != null)
        {
            iconImage.sprite = icon;
        }

        if (coverImage != null)
        {
            coverImage.sprite = cover;
        }

        // Materials take the sprite's texture, so they stay untouched until the icon or cover
        // sprite exists.
        if (iconMaterial != null && icon != null)
        {
            iconMaterial.mainTexture = icon.texture;
        }

        if (coverMaterial != null && cover != null)
        {
            coverMaterial.mainTexture = cover.texture;
        }
    }
}
