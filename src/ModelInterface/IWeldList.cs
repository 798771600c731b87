/*
 * Declares a holder that exposes its welds as a mutable List of IWeld.
 */
using ModelInterface.Weld_Finder;
using System.Collections.Generic;

namespace ModelInterface
{
  public interface IWeldList
  {
    List<IWeld> Welds { get; }
  }
}
