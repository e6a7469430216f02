/*
 * Supplies property-grid metadata for an object whose visible properties depend on the current
 * values of its other properties. Both GetProperties overloads go through GetFilteredProperties,
 * which drops any property whose DynamicPropertyFilterAttribute conditions are not all met, so the
 * list can change each time it is requested. GetConverter builds the converter named on the class.
 * The other members forward to TypeDescriptor with noCustomTypeDescriptor set to true, so
 * TypeDescriptor reads reflected metadata and does not call back into this descriptor.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace LayoutPropertyControl {
    public class FilterablePropertyBase : ICustomTypeDescriptor {
        protected PropertyDescriptorCollection GetFilteredProperties(Attribute[] attributes) {
            // pd holds every property without filtering and is used only to read the values that
            // filters depend on. shown is the attribute-filtered set that is actually considered.
            var pd = TypeDescriptor.GetProperties(this, true);
            var shown = TypeDescriptor.GetProperties(this, attributes, true);
            var res = new PropertyDescriptorCollection(new PropertyDescriptor[] { });
            foreach ( PropertyDescriptor prop in shown) {
                // idx counts matched conditions and expr_count the number expected; -1 means the
                // property has no filter and is always kept.
                int idx = 0;
                int expr_count = -1;
                foreach (Attribute p in prop.Attributes) {
                    if (p is DynamicPropertyFilterAttribute) {
                        DynamicPropertyFilterAttribute dpf = (DynamicPropertyFilterAttribute)p;
                        // The names are trimmed, so "A, B" looks up "B", and they are looked up
                        // among all properties, not only those passing the attribute filter.
                        string[] nms = Array.ConvertAll(dpf.PropertyName.Split(','), s => s.Trim());
                        expr_count = nms.Length;
                        foreach ( string propName in nms)
                        {
                            // Each named property must exist and hold a non-null value, or the
                            // lookup or ToString throws. For an enum the text is the member name.
                            string currval = pd[propName].GetValue(this).ToString();                            
                            // A value matches when ShowOn begins with it or contains it right
                            // after a comma. Example: with ShowOn "CustomSize,AutoSize" and value
                            // "AutoSize", StartsWith fails, IndexOf(",AutoSize") returns 10, and
                            // idx rises by one.
                            if (dpf.ShowOn.StartsWith(currval)
                                || dpf.ShowOn.IndexOf("," + currval) > -1)
                                idx++;
                        }
                    }
                }
                // attach property if it has no filter, sub_property-filters or if all of its sub_property-filters meet equality condition
                if (expr_count < 0 || expr_count == idx)
                    res.Add(prop);
            }
            return res;
        }

        /// <summary>
        /// When the TypeConverterAttribute's type name resolves, a constructor taking a Type is
        /// preferred and is given the runtime type; otherwise the parameterless one is used. With
        /// no attribute or an unresolved name, the default converter is returned.
        /// </summary>
        public TypeConverter GetConverter() {
            Type tp = null;
            var ac = TypeDescriptor.GetAttributes(this);
            var attr = (TypeConverterAttribute)ac[typeof(TypeConverterAttribute)];
            if (attr != null && attr.ConverterTypeName.Length > 0) {
                tp = Type.GetType(attr.ConverterTypeName);
            }
            if (tp != null) {
                ConstructorInfo ctor = tp.GetConstructor(new Type[] { typeof(Type) });
                if (ctor != null) {
                    return (TypeConverter)ctor.Invoke(new object[] { GetType() });
                } else {
                    return (TypeConverter)Activator.CreateInstance(tp);
                }
            } else {
                return TypeDescriptor.GetConverter(this, true);
            }
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() {
            return TypeDescriptor.GetEvents(this, true);
        }

        public String GetComponentName() {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Returning this makes every descriptor from GetProperties read and write values on this
        /// wrapper itself.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) {
            return this;
        }

        public AttributeCollection GetAttributes() {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            return GetFilteredProperties(attributes);
        }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() {
            return GetFilteredProperties(new Attribute[] { });
        }

        public object GetEditor(Type editorBaseType) {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public PropertyDescriptor GetDefaultProperty() {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public EventDescriptor GetDefaultEvent() {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public String GetClassName() {
            return TypeDescriptor.GetClassName(this, true);
        }
    }
}
