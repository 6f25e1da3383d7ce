using System;

/// <summary>
/// Marks a serialized field of a descriptor that must be filled in. ValidationUtils.AreThereNullFields
/// reports every field carrying it whose value is null (or a missing/destroyed UnityEngine.Object).
/// Value-type fields can never be null and are always accepted.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
public sealed class NotNullAttribute : Attribute
{
}
