using System;

/// <summary>
/// Inspector layout: fields with the same group name are drawn in one box.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class BoxGroupAttribute : Attribute
{
    public string group;

    public BoxGroupAttribute(string group) {
        this.group = group;
    }
}
