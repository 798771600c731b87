/*
 * Extends the progress callback for Windows Forms: it adds a settable dialog result, a close
 * method and modal display over an owner window.
 */
using System.Windows.Forms;

namespace ModelInterface
{
    public interface IProgressWinFormCallback:IProgressCallback
    {       
        DialogResult WinFormDialogResult { get; set; }
        void WinFormClose();
        DialogResult ShowDialog(IWin32Window window);
    }
}
