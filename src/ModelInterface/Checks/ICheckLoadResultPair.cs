/*
 * Ties a job, load and load type to one ICheckResult and the storable owner it is kept under.
 */
using DALTEDOR.Collections.Collections.Entity;
using System;

namespace ModelInterface.Checks
{
    /// <summary>
    /// Equality against other pairs is part of the contract through IEquatable.
    /// </summary>
    public interface ICheckLoadResultPair : IEntityIdTitle, IEquatable<ICheckLoadResultPair>
    {
        int JobId { get; }

        int LoadId { get; }

        LoadType LoadType { get; }

        ICheckResult Result { get; }

        IResultStorableCheckLoadPair StoreResultOwner { get; set; }

        IResultInfo GetResultInfo(bool includeFileName);

        string GetUniqueShortName();

        void SetResult(ICheckResult result, string resultFileName = "");
    }
}
