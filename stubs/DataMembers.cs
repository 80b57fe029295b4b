// Part of the RIA Services stand-in: entities travel as their own data members only, never the
// entities that they navigate to (walking those would lazy-load the catalogue).
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;

    internal static class DataMembers
    {
        private static IEnumerable<PropertyInfo> Of(Type type)
        {
            return type.GetProperties().Where(p => p.IsDefined(typeof(DataMemberAttribute), true) && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)));
        }

        public static Dictionary<string, object> Read(object entity)
        {
            return Of(entity.GetType()).ToDictionary(p => p.Name, p => p.GetValue(entity, null));
        }

        public static object Create(Type type, object values)
        {
            object entity = Activator.CreateInstance(type);
            foreach (PropertyInfo property in Of(type))
            {
                property.SetValue(entity, Convert.ChangeType(((IDictionary<string, object>)values)[property.Name], property.PropertyType), null);
            }
            return entity;
        }
    }
}
