/*
 * Creates a new Child and copies into it, by reflection, every public property of Parent that can
 * be both read and written.
 */
using System.Reflection;

namespace ObteVel.Common
{
    public class ClassAutoCopy<Parent,Child> where Parent:new() where Child:new()
    {
        public static Child AutoCopy(Parent parent)
        {
            Child child = new Child();
            var type = typeof(Parent);
            PropertyInfo[] properties = type.GetProperties();
            foreach (var property in properties)
            {
                if (property.CanRead && property.CanWrite)
                {
                    // The PropertyInfo comes from Parent, so SetValue on the child only matches
                    // when Child is Parent or derives from it. Reference values are shared, not
                    // cloned.
                    property.SetValue(child, property.GetValue(parent,null),null);
                }
            }
            return child;
        }
    }
}
