/*
 * Relays three kinds of notification through one shared object: text messages, enabling or
 * disabling the main form, and unloading a project. Subscribers attach through the custom events,
 * and each On method raises its event to whatever is attached, doing nothing when nothing is. When
 * caching is switched on, text messages are also kept, time-stamped, in a list.
 */
using System;
using System.Collections.Generic;
namespace SharedResources.Message
{
    /// <summary>
    /// The debugger steps over these members rather than into them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public class MessageProcessor
    {
        #region Delegates

        public delegate void MessageEventHandler(object sender, string text, MessageColor color = MessageColor.Black, MessageStyle style = MessageStyle.Normal, bool showMessageBox = false);
        private MessageEventHandler _messageEvent;
        public event MessageEventHandler Message
        {
            // Each added handler is also recorded in MessageHandlers, so the list tracks the
            // delegate's subscribers; removing one takes a matching entry out of both.
            add { _messageEvent += value; MessageHandlers.Add(value); }
            remove { _messageEvent -= value; MessageHandlers.Remove(value); }
        }

        public delegate void EnableMainFormEventHandler(bool enableForm);
        private EnableMainFormEventHandler _enableMainFormEvent;
        public event EnableMainFormEventHandler EnableMainForm
        {
            add { _enableMainFormEvent += value; }
            remove { _enableMainFormEvent -= value; }
        }

        public delegate void UnloadProjectEventHandler();
        private UnloadProjectEventHandler _unloadProjectEvent;
        public event UnloadProjectEventHandler UnloadProject
        {
            add { _unloadProjectEvent += value; }
            remove { _unloadProjectEvent -= value; }
        }

        #endregion
        public void OnMessage(string text, MessageColor color = MessageColor.Black, MessageStyle style = MessageStyle.Normal, bool showMessageBox = false)
        {
            // The sender is always passed as null, so handlers can't use it to tell callers apart.
            if (_messageEvent != null) _messageEvent(null, text, color, style, showMessageBox);
            if (EnableMessageCache)
            {
                // The cached text gets a 24-hour local time prefix, e.g. 14:05:09 followed by a
                // space and the message.
                string n = System.DateTime.Now.ToString("HH:mm:ss");
                Messages.Add(new DaltedorMessage() { Text = n + " " + text, Color = color, Style = style });
            }
        }
        public void OnEnableMainForm(bool enableForm)
        {
            if (_enableMainFormEvent != null) _enableMainFormEvent(enableForm);
        }
        public void OnUnloadProject()
        {
            if (_unloadProjectEvent != null) _unloadProjectEvent();
        }

        private static MessageProcessor _instance;
        public static MessageProcessor Instance => _instance ?? (_instance = new MessageProcessor());
        public bool EnableMessageCache { get; set; } = false;
        public List<MessageEventHandler> MessageHandlers { get; private set; } = new List<MessageEventHandler>();
        public List<DaltedorMessage> Messages { get; private set; } = new List<DaltedorMessage>();
    }
}
