using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While highlighted, pulses the image's colour toward highlightColor once per 1/pulseRate
/// seconds of real time; while the highlight is ignored or off the image keeps its own colour.
/// </summary>
[RequireComponent(typeof(Image))]
public class UIImageHighlight : MonoBehaviour
{
    public Color highlightColor = Color.white;
    public float pulseRate = 1f;

    protected Image _image;
    protected Color _defaultColor;
    protected bool _ignoreHighlight;

    public bool highlighted { get; set; }

    protected virtual void Awake()
    {
        _image = GetComponent<Image>();
        _defaultColor = _image.color;
    }

    protected virtual void Update()
    {
        if (!highlighted || _ignoreHighlight)
        {
            _image.color = _defaultColor;
            return;
        }

        // A triangle wave from 0 to 1 and back.
        float t = Time.realtimeSinceStartup * pulseRate;
        t -= Mathf.Floor(t);
        t = t < 0.5f ? t * 2f : 2f - t * 2f;
        _image.color = Color.Lerp(_defaultColor, highlightColor, t);
    }
}
