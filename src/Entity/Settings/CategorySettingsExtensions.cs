using ModelInterface;

namespace Entity.Settings
{
    public static class CategorySettingsExtensions
    {
        /// <summary>
        /// Formats the value with the group's number format; ResultGroup.None takes the
        /// group-less form of CategorySettings.ConvertAndFixIfZero.
        /// </summary>
        public static string ConvertAndFixIfZero(this double num, ResultGroup category)
        {
            return category == ResultGroup.None
                ? CategorySettings.ConvertAndFixIfZero(num)
                : CategorySettings.ConvertAndFixIfZero(num, category);
        }
    }
}
