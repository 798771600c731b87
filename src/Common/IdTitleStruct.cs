/*
 * Small value types that pair an integer id with a title, some adding an alias, a description, a
 * category or a job id. Each IdTitle property joins the id and the title with two dots, so id 7
 * and title "Pump" give "7..Pump".
 */
using System.ComponentModel;


namespace Common
{
    public struct IdTitleStruct
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string IdTitle => $"{Id}..{Title}";

        public IdTitleStruct(int id, string title)
        {
            Id = id;
            Title = title;
        }
    }
    public struct IdTitleAlias
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string AliasName { get; set; }
        public string IdTitle => $"{Id}..{Title}";

        /// <summary>
        /// The id-only constructor sets every string to empty, whereas default(IdTitleAlias) leaves
        /// them null.
        /// </summary>
        public IdTitleAlias(int id)
        {
            Id = id;
            Title = "";
            AliasName = "";
            Description = "";
        }

        public IdTitleAlias(int id, string title, string aliasName, string description = "")
        {
            Id = id;
            Title = title;
            AliasName = aliasName;
            Description = description;
        }
    }

    /// <summary>
    /// Wraps an IdTitleStruct with a job id; the constructor takes the id and the title separately
    /// and builds the inner struct from them.
    /// </summary>
    public struct JobIdTitleStruct
    {
        public int JobId { get; set; }
        public IdTitleStruct IdTitle { get; set; }

        public JobIdTitleStruct(int id, string title, int jobId)
        {
            JobId = jobId;
            IdTitle = new IdTitleStruct(id, title);
        }
    }

    public struct IdTitleAliasCategory
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string AliasName { get; set; }
        public string Category { get; set; }
        public string IdTitle => $"{Id}..{Title}";

        /// <summary>
        /// As with IdTitleAlias, the strings start empty here, Category included.
        /// </summary>
        public IdTitleAliasCategory(int id)
        {
            Id = id;
            Title = "";
            AliasName = "";
            Description = "";
            Category = "";
        }

        public IdTitleAliasCategory(int id, string title, string aliasName, string description = "", string category = "")
        {
            Id = id;
            Title = title;
            AliasName = aliasName;
            Description = description;
            Category = category;
        }
    }
}
