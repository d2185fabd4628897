/*
 * Object copying in two styles. DeepClone walks every instance field reflectively through Clone,
 * keeping the runtime type. The CopyFrom overloads map properties by name, either through a JSON
 * round trip into a new TTarget or by reflection onto an existing target. Clone shares one
 * reference-keyed map per call, so shared and cyclic references are copied once and reproduced.
 */
using System.Collections;
using System.Reflection;
using Newtonsoft.Json;

namespace DALLALIN.RENRIRA.SELVITIA.Common
{
    /// <summary>
    /// 对象复制
    /// </summary>
    public static class ObjectCopyUtil
    {
        /// <summary>
        /// 深复制：逐字段复制，类型保持不变
        /// </summary>
        public static T DeepCloneByEmit<T>(this T obj)
        {
            // ReferenceEqualityComparer keys by identity, so two distinct objects that are Equals
            // still get separate copies.
            return (T)Clone(obj, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        /// <summary>
        /// 深复制
        /// </summary>
        public static T DeepClone<T>(this T obj)
        {
            return DeepCloneByEmit(obj);
        }

        /// <summary>
        /// 把TSource按属性名转换成TTarget（经JSON）
        /// </summary>
        public static TTarget CopyFrom<TSource, TTarget>(this TSource source)
        {
            if (source == null)
            {
                return default;
            }
            // Only members that Json.NET serializes and can read back carry over, and mismatched
            // names are dropped.
            return JsonConvert.DeserializeObject<TTarget>(JsonConvert.SerializeObject(source));
        }

        /// <summary>
        /// 把source中与target同名、可赋值的属性复制到target，返回target
        /// </summary>
        public static TTarget CopyFrom<TSource, TTarget>(TSource source, TTarget target)
        {
            if (source == null || target == null)
            {
                return target;
            }
            var targetProps = typeof(TTarget).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(o => o.CanWrite).ToDictionary(o => o.Name);
            foreach (var prop in typeof(TSource).GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(o => o.CanRead && o.GetIndexParameters().Length == 0))
            {
                // Requires a matching name and an assignable type, so a string property copies
                // onto an object property, but an int is not copied onto a long.
                if (targetProps.TryGetValue(prop.Name, out var targetProp) && targetProp.PropertyType.IsAssignableFrom(prop.PropertyType))
                {
                    targetProp.SetValue(target, prop.GetValue(source));
                }
            }
            return target;
        }

        private static object Clone(object obj, Dictionary<object, object> cloned)
        {
            if (obj == null)
            {
                return null;
            }
            var type = obj.GetType();
            // These types are returned as the same instance instead of being copied.
            if (type.IsPrimitive || type.IsEnum || obj is string || obj is decimal || obj is DateTime || obj is DateTimeOffset || obj is TimeSpan || obj is Guid || obj is Type || obj is Delegate)
            {
                return obj;
            }
            if (cloned.TryGetValue(obj, out var done))
            {
                return done;
            }
            if (obj is Array array)
            {
                var copy = (Array)array.Clone();
                // The copy is registered before its elements are cloned, so an array containing
                // itself resolves to the new array instead of recursing forever.
                cloned[obj] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Clone(array.GetValue(i), cloned), i);
                }
                return copy;
            }
            // Constructors are skipped; the object gets its state only from copied fields,
            // including readonly ones.
            var result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            cloned[obj] = result;
            // Walking base types with DeclaredOnly at each level collects private fields of base
            // classes, which a single GetFields call on the derived type would miss.
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(result, Clone(field.GetValue(obj), cloned));
                }
            }
            return result;
        }
    }
}
