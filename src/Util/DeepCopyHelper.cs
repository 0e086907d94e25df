/*
 * Deep-copies an object graph field by field through reflection rather than through serialization.
 * A map keyed by reference records objects already copied, so shared references and cycles keep
 * the same shape in the copy. Immutable, delegate, reflection and handle-like types are shared
 * with the source rather than copied.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;

namespace Util
{
    /// <summary>
    /// 深拷贝帮助类
    /// </summary>
    public static class DeepCopyHelper
    {
        /// <summary>
        /// 深拷贝对象：逐字段（含私有字段、基类字段）递归复制，保留对象间的引用关系。
        /// 进出场数据（InData、OutUserinfo、SendLedDate）含有BLL对象、锁对象等不能XML序列化的成员，
        /// 故不经XmlSerializer，而按字段复制；委托、反射信息、非托管句柄、跨域对象（图片、流、连接）共用原引用。
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="obj">原对象</param>
        /// <returns>拷贝后的新对象</returns>
        public static T DeepCopyWithXmlSerializer<T>(T obj)
        {
            if (obj == null)
                return default(T);
            // Keys are compared by reference, so objects that override Equals as equal are still
            // copied separately. A cycle back to a visited object returns its copy instead of
            // recursing without end.
            Dictionary<object, object> copied = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            return (T)CopyObject(obj, copied);
        }

        /// <summary>
        /// 递归复制一个对象
        /// </summary>
        private static object CopyObject(object source, Dictionary<object, object> copied)
        {
            if (source == null)
                return null;
            Type type = source.GetType();
            if (IsShared(type))
                return source;
            object done;
            // Value types are never looked up or recorded, because each boxed occurrence is a
            // distinct object; every occurrence is copied afresh.
            if (!type.IsValueType && copied.TryGetValue(source, out done))
                return done;

            if (type.IsArray)
            {
                Array sourceArray = (Array)source;
                Array targetArray = (Array)sourceArray.Clone();
                // The copy is registered before its elements are copied, so an element that points
                // back to the array gets the new array.
                copied[source] = targetArray;
                if (!IsShared(type.GetElementType()))
                {
                    int[] indices = new int[sourceArray.Rank];
                    for (int i = 0; i < sourceArray.Length; i++)
                    {
                        int rest = i;
                        // The flat index is split into one index per dimension, starting from the
                        // last. E.g. in a 2x3 array, i = 4 gives [1,1] (4 % 3 = 1, then 1 % 2 =
                        // 1), each offset by its lower bound.
                        for (int d = sourceArray.Rank - 1; d >= 0; d--)
                        {
                            int len = sourceArray.GetLength(d);
                            indices[d] = sourceArray.GetLowerBound(d) + rest % len;
                            rest /= len;
                        }
                        targetArray.SetValue(CopyObject(sourceArray.GetValue(indices), copied), indices);
                    }
                }
                return targetArray;
            }

            // No constructor or field initializer runs; every field is then set from the source.
            object target = RuntimeHelpers.GetUninitializedObject(type);
            if (!type.IsValueType)
                copied[source] = target;
            // Walking BaseType with DeclaredOnly visits each class's own fields once, including
            // private base-class fields that the derived type's GetFields would not return.
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(target, CopyObject(field.GetValue(source), copied));
                }
            }
            return target;
        }

        /// <summary>
        /// 不需要（或不能）复制、直接共用引用的类型
        /// </summary>
        private static bool IsShared(Type type)
        {
            return type.IsPrimitive
                || type.IsEnum
                || type.IsPointer
                || type == typeof(string)
                || type == typeof(decimal)
                || type == typeof(DateTime)
                || type == typeof(DateTimeOffset)
                || type == typeof(TimeSpan)
                || type == typeof(Guid)
                || typeof(Delegate).IsAssignableFrom(type)
                || typeof(MemberInfo).IsAssignableFrom(type)
                || typeof(MarshalByRefObject).IsAssignableFrom(type)
                || typeof(CriticalFinalizerObject).IsAssignableFrom(type);
        }
    }
}
