// Stand-in for DevExpress.Utils.Serializing.XtraSerializablePropertyAttribute: marks a property of a
// layout item that the layout saves and restores with the item.
using System;

namespace DevExpress.Utils.Serializing
{
    [AttributeUsage(AttributeTargets.Property)]
    public class XtraSerializablePropertyAttribute : Attribute
    {
    }
}
