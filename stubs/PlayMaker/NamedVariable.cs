// Stand-in for PlayMaker's FSM variables: NamedVariable and the typed FsmFloat, FsmInt, FsmBool, FsmString,
// FsmGameObject, FsmObject, FsmVector3, FsmQuaternion and FsmEnum, each a named box holding one value. A literal
// (made from a value) has no name; one made with a name (UseVariable) is bound by the Fsm to the variable of
// that name, so every action naming it shares the same instance.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum VariableType { Unknown = -1, Float, Int, Bool, GameObject, String, Vector2, Vector3, Color, Rect, Material, Texture, Quaternion, Object, Array, Enum }

    public abstract class NamedVariable
    {
        string name = string.Empty;

        protected NamedVariable() { }

        protected NamedVariable(string name)
        {
            Name = name;
            UseVariable = !string.IsNullOrEmpty(name);
        }

        /// <summary>The variable's name ("" for a literal).</summary>
        public string Name { get => name; set => name = value ?? string.Empty; }
        /// <summary>True when this stands for the FSM variable named Name rather than a literal value.</summary>
        public bool UseVariable { get; set; }
        /// <summary>True when the action's field is set to "None".</summary>
        public bool IsNone { get; set; }
        public string Tooltip { get; set; } = string.Empty;
        public bool ShowInInspector { get; set; }
        public bool NetworkSync { get; set; }

        public abstract VariableType VariableType { get; }
        public abstract object RawValue { get; set; }
        public virtual Type ObjectType { get => null; set { } }

        /// <summary>A separate copy of this variable with the same name and value.</summary>
        public virtual NamedVariable Clone() => (NamedVariable)MemberwiseClone();

        public override string ToString() => RawValue == null ? "None" : RawValue.ToString();
    }

    public class FsmFloat : NamedVariable
    {
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        public FsmFloat(FsmFloat source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; } }

        public float Value { get; set; }
        public override VariableType VariableType => VariableType.Float;
        public override object RawValue { get => Value; set => Value = Convert.ToSingle(value); }

        public static implicit operator FsmFloat(float value) => new FsmFloat { Value = value };
    }

    public class FsmInt : NamedVariable
    {
        public FsmInt() { }
        public FsmInt(string name) : base(name) { }
        public FsmInt(FsmInt source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; } }

        public int Value { get; set; }
        public override VariableType VariableType => VariableType.Int;
        public override object RawValue { get => Value; set => Value = Convert.ToInt32(value); }

        public static implicit operator FsmInt(int value) => new FsmInt { Value = value };
    }

    public class FsmBool : NamedVariable
    {
        public FsmBool() { }
        public FsmBool(string name) : base(name) { }
        public FsmBool(FsmBool source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; } }

        public bool Value { get; set; }
        public override VariableType VariableType => VariableType.Bool;
        public override object RawValue { get => Value; set => Value = Convert.ToBoolean(value); }

        public static implicit operator FsmBool(bool value) => new FsmBool { Value = value };
    }

    public class FsmString : NamedVariable
    {
        string value = string.Empty;

        public FsmString() { }
        public FsmString(string name) : base(name) { }
        public FsmString(FsmString source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; } }

        public string Value { get => value; set => this.value = value ?? string.Empty; }
        public override VariableType VariableType => VariableType.String;
        public override object RawValue { get => Value; set => Value = value?.ToString(); }

        public static bool IsNullOrEmpty(FsmString fsmString) => fsmString == null || fsmString.IsNone || string.IsNullOrEmpty(fsmString.Value);

        public static implicit operator FsmString(string value) => new FsmString { Value = value };
    }

    public class FsmGameObject : NamedVariable
    {
        public FsmGameObject() { }
        public FsmGameObject(string name) : base(name) { }
        public FsmGameObject(FsmGameObject source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; } }

        public GameObject Value { get; set; }
        public override VariableType VariableType => VariableType.GameObject;
        public override object RawValue { get => Value; set => Value = value as GameObject; }
        public override Type ObjectType { get => typeof(GameObject); set { } }

        public static implicit operator FsmGameObject(GameObject value) => new FsmGameObject { Value = value };
    }

    public class FsmObject : NamedVariable
    {
        Type objectType = typeof(UnityEngine.Object);

        public FsmObject() { }
        public FsmObject(string name) : base(name) { }
        public FsmObject(FsmObject source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; objectType = source.objectType; } }

        public UnityEngine.Object Value { get; set; }
        public override VariableType VariableType => VariableType.Object;
        public override object RawValue { get => Value; set => Value = value as UnityEngine.Object; }
        public override Type ObjectType { get => objectType; set => objectType = value ?? typeof(UnityEngine.Object); }
        public string TypeName => objectType.FullName;

        public static implicit operator FsmObject(UnityEngine.Object value) => new FsmObject { Value = value };
    }

    public class FsmVector3 : NamedVariable
    {
        public FsmVector3() { }
        public FsmVector3(string name) : base(name) { }
        public FsmVector3(FsmVector3 source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; } }

        public Vector3 Value { get; set; }
        public override VariableType VariableType => VariableType.Vector3;
        public override object RawValue { get => Value; set => Value = value is Vector3 v ? v : default; }

        public static implicit operator FsmVector3(Vector3 value) => new FsmVector3 { Value = value };
    }

    public class FsmQuaternion : NamedVariable
    {
        public FsmQuaternion() { Value = Quaternion.identity; }
        public FsmQuaternion(string name) : base(name) { Value = Quaternion.identity; }
        public FsmQuaternion(FsmQuaternion source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; Value = source.Value; } }

        public Quaternion Value { get; set; }
        public override VariableType VariableType => VariableType.Quaternion;
        public override object RawValue { get => Value; set => Value = value is Quaternion q ? q : Quaternion.identity; }

        public static implicit operator FsmQuaternion(Quaternion value) => new FsmQuaternion { Value = value };
    }

    public class FsmEnum : NamedVariable
    {
        Type enumType;
        Enum value;

        public FsmEnum() { }
        public FsmEnum(string name) : base(name) { }
        public FsmEnum(string name, Type enumType, int intValue) : base(name)
        {
            EnumType = enumType;
            IntValue = intValue;
        }

        public FsmEnum(FsmEnum source) { if (source != null) { Name = source.Name; UseVariable = source.UseVariable; enumType = source.enumType; value = source.value; } }

        /// <summary>The enum type; setting a new type resets the value to that type's first value.</summary>
        public Type EnumType
        {
            get => enumType;
            set
            {
                if (value == enumType) return;
                enumType = value;
                this.value = value != null && value.IsEnum ? (Enum)Enum.ToObject(value, 0) : null;
            }
        }

        public Enum Value
        {
            get => value;
            set
            {
                this.value = value;
                if (value != null) enumType = value.GetType();
            }
        }

        public int IntValue
        {
            get => value == null ? 0 : Convert.ToInt32(value);
            set => this.value = enumType != null && enumType.IsEnum ? (Enum)Enum.ToObject(enumType, value) : null;
        }

        public override VariableType VariableType => VariableType.Enum;
        public override object RawValue { get => Value; set => Value = value as Enum; }
        public override Type ObjectType { get => EnumType; set => EnumType = value; }

        public static implicit operator FsmEnum(Enum value) => new FsmEnum { Value = value };
    }
}
