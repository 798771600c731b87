/*
 * Declares progress reporting for long tasks. The basic callback has begin, end, task naming and
 * polling for cancel. The percent variant adds steps, time estimates, task counts and resets.
 */
using System;

namespace ModelInterface
{
    public interface IProgressCallback
    {
        void Begin();
        /// <summary>
        /// A call with no argument binds to the parameterless Begin above, not to this overload
        /// with its default.
        /// </summary>
        void Begin(string taskName = "");

        /// <summary>
        /// Is true when the user clicks the cancel button
        /// </summary>
        bool IsAborting { get; }
        void End();

        void SetTaskName(string taskName);
        void Run();
        /// <summary>
        /// RunInvoke takes the work to perform as a delegate.
        /// </summary>
        void RunInvoke(Action action);
    }

    public interface IProgressPercentCallback : IProgressCallback
    {
        void StepTo(int val);
        void SetEstimate(TimeSpan val);
        void SetGeneralNumberOfTask(int number);
        void SetEntityCountSuffix(string entityCountSuffix);
        void SetSubTaskName(string taskName);
        void ResetCurrentTaskNumber();
        void Reset();
    }
}
