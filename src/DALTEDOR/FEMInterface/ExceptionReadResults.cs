/*
 * An Exception subclass whose only constructor passes a message to the base class.
 */
using System;

namespace DALTEDOR.FEMInterface
{
	public class ExceptionReadResults : Exception
	{
		public ExceptionReadResults(string message) : base(message)
		{
		}
	}
}
