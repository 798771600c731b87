/*
 * Holds a list of stress gradient conditions and offers clearing, clear-notification and update
 * calls.
 */
using System.Collections.Generic;

namespace ModelInterface.StressGradient
{
    public interface IStressGradientTool
    {
        List<IStressGradientCondition> Conditions{ get; set; }

        void ClearAllResults(bool clearDependentCheckResults);

        void OnClearResults();

        void Update();
    }
}
