using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using MiInfoEx.Properties;

namespace LayoutPropertyControl
{
    /// <summary>
    /// Type converter that hands the property grid an object's properties in PropertyOrder order,
    /// so the grid shows them in a fixed sequence instead of alphabetically.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        // Compares two PropertyOrderPair to sort them by the Order field,
        // then returns a new PropertyDescriptorCollection in the user-defined
        // order.
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Get the collection of properties
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            // Pairs of name and order; properties without PropertyOrderAttribute get order 0 and
            // so sort among the first.
            ArrayList orderedProperties = new ArrayList();
            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    var poa = (PropertyOrderAttribute)attribute;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    // If the attribute is not found, the property
                    // order defaults to zero.
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }
            }
            // Perform the actual order using the value PropertyOrderPair classes
            // implementation of IComparable to sort
            orderedProperties.Sort();
            // PropertyDescriptorCollection.Sort takes names, so the sorted pairs are reduced to
            // their names in order.
            var propertyNames = new ArrayList();
            foreach (PropertyOrderPair pop in orderedProperties)
            {
                propertyNames.Add(pop.Name);
            }
            // Pass in the ordered list for the PropertyDescriptorCollection to sort by
            return pdc.Sort((string[])propertyNames.ToArray(typeof(string)));
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int _order;

        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }

    // Sorts by the Order first, then by the Name if that is the same.
    public class PropertyOrderPair : IComparable
    {
        private int _order;
        private string _name;

        public string Name
        {
            get { return _name; }
        }


        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        /// <summary>
        /// Ties on Order fall back to a culture-sensitive name compare, so the result is
        /// deterministic. For example, (B,0) comes before (A,1), and (A,1) comes before (B,1).
        /// Casting obj throws if it is not a PropertyOrderPair.
        /// </summary>
        public int CompareTo(Object obj)
        {
            int CompareOrder = ((PropertyOrderPair)obj)._order;
            if (CompareOrder == _order)
            {
                string CompareName = ((PropertyOrderPair)obj)._name;
                return String.Compare(_name, CompareName);
            }
            if (CompareOrder > _order)
                return -1;
            
                return 1;
            
        }
    }
}
