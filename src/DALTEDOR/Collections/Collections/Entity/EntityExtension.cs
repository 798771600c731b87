using System;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <summary>
    /// Extension methods
    /// </summary>
    public static class EntityExtension
    {
        /// <summary>
        /// Clone (copy) the direct type
        /// </summary>
        /// <typeparam name="T">Type of the value to clone</typeparam>
        /// <param name="value">Value to clone</param>
        /// <returns>Clone value</returns>
        public static T CloneDirectType<T>(this T value) where T : class, IEntityId
        {
            // Yields null when Clone returns an object that is not a T.
            return value.Clone() as T;
        }

        /// <summary>
        /// Clone (copy) from direct type without casting
        /// </summary>
        /// <typeparam name="T">Type of the value to clone</typeparam>
        /// <param name="value">Value to clone</param>
        /// <returns>Clone value</returns>
        public static T CloneDirectT<T>(this T value) where T : class, ICloneable
        {
            // Same rule: the result is null whenever Clone returns an object that is not a T.
            return value.Clone() as T;
        }
    }
}
