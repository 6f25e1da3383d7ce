// Stand-in for PlayMaker's action attributes (ActionCategory, Tooltip, UIHint, RequiredField, ObjectType,
// ActionSection) and the UIHint enum: editor markers that keep what they were given and change nothing at run time.
using System;

namespace HutongGames.PlayMaker
{
    public enum UIHint
    {
        None, TextArea, Behaviour, Script, Method, Coroutine, Animation, Tag, Layer, Description, Variable,
        ScriptComponent, Comment, NamedColor, NamedTexture, FsmName, FsmEvent, FsmFloat, FsmInt, FsmBool, FsmString,
        FsmVector3, FsmGameObject, FsmColor, FsmRect, FsmMaterial, FsmTexture, FsmQuaternion, FsmObject, FsmVector2,
        FsmEnum, FsmArray, AnimatorFloat, AnimatorBool, AnimatorInt, AnimatorTrigger, SortingLayer, TagMenu,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category) { Category = category; }
        public string Category { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text) { Text = text; }
        public string Text { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint) { Hint = hint; }
        public UIHint Hint { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ObjectTypeAttribute : Attribute
    {
        public ObjectTypeAttribute(Type objectType) { ObjectType = objectType; }
        public Type ObjectType { get; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionSectionAttribute : Attribute
    {
        public ActionSectionAttribute(string text) { Section = text; }
        public string Section { get; }
    }
}
