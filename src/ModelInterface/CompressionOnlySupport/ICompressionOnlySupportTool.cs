using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using Common;

using System.Collections.Generic;

namespace ModelInterface.CompressionOnlySupport
{
    /// <summary>
    /// Represents 
    ///     The tool could be run multiple times after any model changes.
    ///     Tool node ids will be updated automatically.
    ///     Load sets will be updated or created if doesnt not exist - corresponded tool load is created for each load set.
    ///     Set of element will be created or updated to be visualised on viewport.
    /// </summary>
    public interface ICompressionOnlySupportTool : IEntityIdTitle
    {
        /// <summary>
        /// On failure the result holds an error message in place of throwing.
        /// </summary>
        ResultWithErrorMsg<bool> Create(IProgressCallback callBack);

        /// <summary>
        /// Controls whether new load sets are created for the tool loads.
        /// </summary>
        bool CreateNewLoadSets { get; set; }

        /// <summary>
        /// One item per supported node.
        /// </summary>
        List<ICompressionOnlySupportToolItem> Items { get; set; }
    }
}
