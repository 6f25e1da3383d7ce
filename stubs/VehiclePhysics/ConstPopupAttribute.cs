// Stand-in for Vehicle Physics Pro's ConstPopupAttribute: inspector hint that an int field takes one of the constants of a type.
using System;
using UnityEngine;

namespace VehiclePhysics
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ConstPopupAttribute : PropertyAttribute
    {
        public readonly Type type;

        public ConstPopupAttribute(Type type)
        {
            this.type = type;
        }
    }
}
