/*
 * Holds a DialogResult together with a check box state, so one value can return both.
 */
using System.Windows.Forms;
namespace SharedResources.Message
{
    public class CustomMessageResult
    {
        public bool IsCheckBoxChecked { get; set; }
        public DialogResult WindowDialogResult { get; set; }
        public CustomMessageResult(bool isCheckBoxChecked, DialogResult windowDialogResult)
        {
            IsCheckBoxChecked = isCheckBoxChecked;
            WindowDialogResult = windowDialogResult;
        }
    }
}
