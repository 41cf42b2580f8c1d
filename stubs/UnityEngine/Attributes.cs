// Stand-in for the Unity engine (UnityEngine): the attributes scripts put on classes and fields. Only
// SerializeField changes anything here (Instantiate copies such fields); the rest are markers.
using System;

namespace UnityEngine;

public abstract class PropertyAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : PropertyAttribute
{
    public readonly string header;

    public HeaderAttribute(string header) => this.header = header;
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public class SpaceAttribute : PropertyAttribute
{
    public readonly float height;

    public SpaceAttribute(float height = 8f) => this.height = height;
}

public sealed class RangeAttribute : PropertyAttribute
{
    public readonly float min, max;

    public RangeAttribute(float min, float max) => (this.min, this.max) = (min, max);
}

public class TooltipAttribute : PropertyAttribute
{
    public readonly string tooltip;

    public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
}

public sealed class SerializeField : Attribute
{
}

public sealed class HideInInspector : Attribute
{
}

public sealed class CreateAssetMenuAttribute : Attribute
{
    public string fileName { get; set; }
    public string menuName { get; set; }
    public int order { get; set; }
}

public class HelpURLAttribute : Attribute
{
    public HelpURLAttribute(string url) => URL = url;

    public string URL { get; }
}
