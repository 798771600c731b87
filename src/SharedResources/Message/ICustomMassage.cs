/*
 * Declares the contract a dialog implementation fulfils to show a message window with a chosen
 * kind, button set, optional checkbox, optional detail text and optional extra action button,
 * returning a CustomMessageResult.
 */
using System;
using System.Windows.Forms;

namespace SharedResources.Message
{
    public interface ICustomMessage
    {
        /// <summary>
        /// The empty windowTitle default reaches the implementation only through direct callers,
        /// because Msg.Custom passes its own default title.
        /// </summary>
        CustomMessageResult ShowCustomMessage(string message,
                                      CustomMessageWindowType windowType,
                                      string windowTitle = "",
                                      ButtonOptions buttonOptions = ButtonOptions.Ok,
                                      bool checkBoxVisibility = false,
                                      string checkBoxText = "Don't show this message again",
                                      bool isCheckBoxChecked = false,
                                      bool isDetailedInfoButtonVisible = false,
                                      string detailedInfo = "",
                                      Action action = null,
                                      string actionButtonTitle = null,
                                      IWin32Window owner = null);
    }

    public enum CustomMessageWindowType
    {
        Error,
        Warning,
        Information,
        Question,

    }

    /// <summary>
    /// Picks which set of answer buttons the window offers.
    /// </summary>
    public enum ButtonOptions
    {
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel
    }
}
