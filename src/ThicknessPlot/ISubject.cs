using System;

namespace ThicknessPlot
{
    /// <summary>
    /// Standard interface of a subject. Used by titled and non titled subjects.
    /// </summary>
    public interface ISubject : IDisposable
    {
        int ID { get; set; }

        /// <summary>
        /// The argument is typed as ISubject, so any subject type can be passed.
        /// </summary>
        void Copy(ISubject sourceMomentShearForce);
    }
}
