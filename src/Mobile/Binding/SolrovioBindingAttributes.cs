/*
 * Attributes mark which members and types take part in binding: a member may carry an override
 * name, and a type carries flags that GetBindingFlags turns into reflection lookup flags.
 */
using System;
using System.Reflection;

namespace LansaNix.Mobile.Binding
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field)]
    public class SolrovioProperty : Attribute
    {
        public SolrovioProperty()
        {
        }

        public SolrovioProperty(string name)
        {
            PropertyName = name;
        }

        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        internal string PropertyName = null;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class SolrovioType : Attribute
    {
        public SolrovioType()
        {
            Flags = PropertyBindingFlags.Explicit;
        }

        public SolrovioType(PropertyBindingFlags flags)
        {
            Flags = flags;
        }

        /// <summary>
        /// Always includes Public; Explicit and All both add Instance and Static, so Static alone
        /// gives Public|Static and any unlisted value gives Public only.
        /// </summary>
        internal BindingFlags GetBindingFlags()
        {
            var flags = BindingFlags.Public;
            switch (Flags)
            {
            case PropertyBindingFlags.Explicit:
            case PropertyBindingFlags.All:
                flags |= BindingFlags.Instance | BindingFlags.Static;
                break;
            case PropertyBindingFlags.Instance:
                flags |= BindingFlags.Instance;
                break;
            case PropertyBindingFlags.Static:
                flags |= BindingFlags.Static;
                break;
            default:
                break;
            }
            return flags;
        }

        internal PropertyBindingFlags Flags;

    }

    public class UnsupportedPrimitiveTypeException : Exception
    {
        /// <summary>
        /// The message embeds the rejected type's full name.
        /// </summary>
        internal UnsupportedPrimitiveTypeException(Type type)
            : base("Cannot bind values of type " + type.FullName)
        {
        }
    }
}
