/*
 * Holds one analytics record as get-only strings fixed in the constructor, implementing
 * IAnalyticItem, and renders it as a single readable line through ToString.
 */
namespace DALTEDOR.ApplicationLevel.Analytics
{
    public class AnalyticItem : IAnalyticItem
    {
        public string Action { get; }
        public string Type { get; }
        public string ViewModelName { get; }
        public string CommandName { get; }
        public string Category { get; }

        /// <summary>
        /// Category falls back to "None" only when the argument is omitted; an explicit null is
        /// stored as null.
        /// </summary>
        public AnalyticItem(string type, string action, string viewModelName, string commandName, string category = "None")
        {
            Type = type;
            Action = action;
            ViewModelName = viewModelName;
            CommandName = commandName;
            Category = category;
        }

        public override string ToString()
        {
            return $"Category: {Category}; Type: {Type} - {Action}; Source: {ViewModelName}.{CommandName}";
        }
    }
}
