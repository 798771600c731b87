using System;
using System.Collections.Generic;
using CommonInterfaces;
using ModelInterface.Results;
using ModelInterface.Save;
using DALTEDOR.Collections.Collections;

namespace ModelInterface.StressGradient
{
    /// <summary>
    /// Interface condition which calculates stress gradients cross thickness of element.
    /// </summary>
    public interface IStressGradientCondition : IEditable, ICloneable, ISaveStructuralModelItem
    {
        /// <summary>
        /// Title of the condition shown to the user.
        /// </summary>
        string Title { get; set; }
        StressGradientConditionType StressGradientConditionType { get; }

        /// <summary>
        /// Gets the gradient results for each element from the given stress results.
        /// </summary>
        IEnumerable<StressGradientElementResult> GetResults(IStressResultBaseGetResult result);

        /// <summary>
        /// Gets ids of elements of the condition.
        /// </summary>
        IEnumerable<int> GetElementIds();

        /// <summary>
        /// Updates the condition.
        /// </summary>
        void Update();
    }
}
