/*
 * Three exception types that only pass a message to Exception, so callers can catch calculation
 * errors, project-load failures and aborted calculations separately.
 */
using System;

namespace Common.Exceptions
{
    public class ExceptionCalculationError : Exception
    {
        public ExceptionCalculationError(String message) : base(message)
        {
        }
    }
    public class ExceptionLoadProject : Exception
    {
        public ExceptionLoadProject(string message) : base(message)
        {
        }
    }
    public class CalculationAbortedError : Exception
    {
        public CalculationAbortedError(string message) : base(message) { }
    }
}
