// Stands in for ParadoxNotion's design attributes (ParadoxNotion.Design): Category, Name, Description and DoNotList, which NodeCanvas reads off node classes.
using System;

namespace ParadoxNotion.Design
{
    /// <summary>The menu category that a node type is listed under.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class CategoryAttribute : Attribute
    {
        public readonly string category;

        public CategoryAttribute(string category)
        {
            this.category = category;
        }
    }

    /// <summary>The name shown for a node type, in place of its type name.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class NameAttribute : Attribute
    {
        public readonly string name;

        public NameAttribute(string name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class DescriptionAttribute : Attribute
    {
        public readonly string description;

        public DescriptionAttribute(string description)
        {
            this.description = description;
        }
    }

    /// <summary>Keeps a node type out of the editor's lists.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DoNotListAttribute : Attribute
    {
    }
}
