/*
 * Static entry point for user messages: Simple, Errors, Warning, DefaultMessage and Important pass
 * the text to MessageProcessor.Instance with a fixed or given color and style, then hand it to
 * Logger when one is set. Custom forwards to whatever ICustomMessage implementation has been
 * assigned to CustomMessage, which must happen before the first call. Logger, CustomMessage and
 * LoggerTime are static, so every caller shares them.
 */
using System;

using System.Diagnostics;
using System.Windows.Forms;


namespace SharedResources.Message
{
    public class Msg
    {
        public static ICustomMessage CustomMessage { get; set; }
        public static CustomMessageResult Custom(string message, 
                                                 CustomMessageWindowType windowType,
                                                 string windowTitle = "DALTEDOR Verifier",
                                                 ButtonOptions buttonOptions = ButtonOptions.Ok,
            bool checkBoxVisibility = false, string checkBoxText = "Don't show this message again", bool isCheckBoxChecked = false,
            bool isDetailedInfoButtonVisible = false, string detailedInfo = "", Action action = null, string actionButtonTitle = null, IWin32Window owner = null)
        {
            // With no implementation assigned, nothing is shown, the problem is logged and callers
            // get null.
            if (CustomMessage == null)
            {
                Logger?.Invoke($"###>Err: {nameof(CustomMessage)} in {nameof(Msg)} class is null");
                return null;
            }

            var result = CustomMessage?.ShowCustomMessage(message, windowType, windowTitle, buttonOptions, checkBoxVisibility, checkBoxText, isCheckBoxChecked, isDetailedInfoButtonVisible, detailedInfo, action, actionButtonTitle, owner);
            // Appends the checkbox text and its final state in parentheses only when the checkbox
            // was visible; this line expects a non-null result from the implementation.
            Logger?.Invoke($"{message} {result.WindowDialogResult}{(checkBoxVisibility ? $" ({checkBoxText} {result.IsCheckBoxChecked})" : "")}");

            return result;
        }

        /// <summary>
        /// Only Important checks this flag; the other methods log whenever Logger is set.
        /// </summary>
        private static bool _useLogger = true;

        public static Action<string> Logger { get; set; }

        /// <summary>
        /// Running total, in seconds, of time spent inside Important, covering both display and
        /// logging, summed over every call.
        /// </summary>
        public static double LoggerTime = 0;

        public static void Simple(string text, MessageColor color = MessageColor.Black, 
                                                            MessageStyle style = MessageStyle.Normal,
                                                            bool showMessageBox = false)
        {
           
            MessageProcessor.Instance.OnMessage(text, color, style, showMessageBox);

            Logger?.Invoke(text);
        }

        /// <summary>
        /// The debugger steps over this method instead of into it.
        /// </summary>
        [DebuggerStepThrough]
        public static void Errors(string text, bool showMessageBox = false)
        {
           
            MessageProcessor.Instance.OnMessage(text, MessageColor.Red, MessageStyle.Normal, showMessageBox);

            Logger?.Invoke(text);
        }

        [DebuggerStepThrough]
        public static void Warning(string text, bool showMessageBox = false)
        {
          
            MessageProcessor.Instance.OnMessage(text, MessageColor.Orange, MessageStyle.Normal, showMessageBox);

            Logger?.Invoke(text);
        }

        public static void DefaultMessage(string text, bool showMessageBox = false)
        {
            MessageProcessor.Instance.OnMessage(text, MessageColor.Black, MessageStyle.Normal, showMessageBox);

            Logger?.Invoke(text);
        }

        public static void Important(string text, bool showMessageBox = false)
        {
            var loggerTime = Stopwatch.StartNew();

            MessageProcessor.Instance.OnMessage(text, MessageColor.Blue, MessageStyle.Normal, showMessageBox);

            if (_useLogger)
            {
                Logger?.Invoke(text);
            }

            loggerTime.Stop();
            // Ticks divided by Stopwatch.Frequency gives seconds, so 20,000 ticks at 10,000,000
            // ticks per second adds 0.002.
            LoggerTime += (double)loggerTime.ElapsedTicks / Stopwatch.Frequency;
        }

        

        /// <summary>
        /// For example, Format("Path", "C:\\data") gives "Path: C:\\data", and a null objectData
        /// gives "Path: ".
        /// </summary>
        public static string Format(string messageString, string objectData)
        {
            return messageString + ": " + objectData;
        }
    }

    public enum MessageColor
    {
        Black,
        Red,
        Green,
        Blue,
        Orange
    }

    public enum MessageStyle
    {
        Normal,
        Bold,
        Italic
    }


}
