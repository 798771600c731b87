/*
 * Declares three parameterless delegates for panel finder and plate change events.
 */
using DALTEDOR.Collections.Collections;

namespace ModelInterface
{
  public delegate void NewPanelFinderUpdatedEventHandler();
  public delegate void PanelFinderUpdatedEventHandler();
  public delegate void PlatesModifiedEventHandler();
}
