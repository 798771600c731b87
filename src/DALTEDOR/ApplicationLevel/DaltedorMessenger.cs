/*
 * Shows message boxes for the application, with every Display method and both confirmation helpers
 * funneling into DisplayCustomMessage. That method asks the GetLastOpenedForm hook for an owner
 * window. Without one it builds a tiny hidden form as the owner. With one it runs the box through
 * the Invoker hook when that hook is set. The host assigns both static hooks; while
 * GetLastOpenedForm is unset, every box uses the dummy owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SharedResources.Properties;

namespace DALTEDOR.ApplicationLevel
{
    public static class DaltedorMessenger
    {
        public static Func<IWin32Window> GetLastOpenedForm;
        /// <summary>
        /// Receives the MessageBox call wrapped in an Action and must run it before returning,
        /// since the result is read back from a captured local; if it defers the call, None is
        /// returned.
        /// </summary>
        public static Action<Action> Invoker;

        #region Properties

        private static bool ShowWarningMaxRowCountMessage => ApplicationSession.GetInstance().ShowWarningMaxRowCount;
        private static int MaxTableRowCount => ApplicationSession.GetInstance().MaxRowTableResultCount;

        #endregion

        private static string FormatMessage(string messageString, string objectData)
        {
            return messageString + ": " + objectData;
        }

        /// <summary>
        /// Returns true to let the caller go on. With the warning enabled, a limit of 1000 and 1500
        /// entities, an OK/Cancel box is shown and only Cancel gives false; at 1000 or fewer no box
        /// appears.
        /// </summary>
        public static bool RowCountLimitationMessage(int entitiesCount)
        {
            if (!ShowWarningMaxRowCountMessage) return true;
            if (entitiesCount <= MaxTableRowCount) return true;
            return DisplayCustomMessage(FormatMessage(Resources.TableRowCountPart1Question, MaxTableRowCount + Resources.TableRowCountPart2Question), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.Cancel;
        }

        #region Display generic message methods

        public static DialogResult DisplayCustomMessage(string text, MessageBoxButtons buttons, MessageBoxIcon msgBoxIcon)
        {
            var parentWindow = GetLastOpenedForm?.Invoke();

            if (parentWindow == null)
            {
                var form = new Form		//as dummy owner
                {
                    Size = new System.Drawing.Size(1, 1),
                    StartPosition = FormStartPosition.Manual
                };
                // The dummy owner is moved beyond the virtual screen bounds and made topmost, so
                // the box can come to the front without a visible application window.
                var rect = SystemInformation.VirtualScreen;
                form.Location = new System.Drawing.Point(rect.Bottom + 10, rect.Right + 10);
                form.Show();
                form.Focus();
                form.BringToFront();
                form.TopMost = true;

                var messageResult = MessageBox.Show(form, text, Resources.DraviRenProgram, buttons, msgBoxIcon);
                // Disposed as soon as the box returns, so each message creates and frees its own
                // owner.
                form.Dispose();
                return messageResult;
            }
            else
            {
                var messageResult = DialogResult.None;

                if (Invoker != null)
                {
                    Invoker(() =>
                    {
                        messageResult = MessageBox.Show(parentWindow, text, Resources.DraviRenProgram, buttons,msgBoxIcon);
                    });
                }
                else
                {
                    try
                    {
                        messageResult = MessageBox.Show(parentWindow, text, Resources.DraviRenProgram, buttons, msgBoxIcon);
                    }
                    catch (Exception ex)
                    {
                        // A failing Show is only logged, and None is returned to the caller.
                        Logger.Log(ex);
                    }
                }
                return messageResult;
            }
            
        }
        public static DialogResult DisplayErrorMessage(string text)
        {
            return DisplayCustomMessage(text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        public static DialogResult DisplayExclamationMessage(string text, MessageBoxButtons msgButtons = MessageBoxButtons.OK)
        {
            return DisplayCustomMessage(text, msgButtons, MessageBoxIcon.Warning);
        }
        public static DialogResult DisplaySimpleMessage(string text)
        {
            return DisplayCustomMessage(text, MessageBoxButtons.OK, MessageBoxIcon.None);
        }
        public static DialogResult DisplayInformationMessage(string text)
        {
            return DisplayCustomMessage(text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        
        public static DialogResult DisplayQuestionMessage(string text, MessageBoxButtons msgButtons = MessageBoxButtons.OKCancel)
        {
            return DisplayCustomMessage(text, msgButtons, MessageBoxIcon.Question);
        }

        #endregion
        public static bool ConfirmFormClose()
        {
            string text = Resources.ConfirmFormCloseMessage;
            var response = DisplayQuestionMessage(text, MessageBoxButtons.OKCancel);

            return response == DialogResult.OK;
        }
    }
}
