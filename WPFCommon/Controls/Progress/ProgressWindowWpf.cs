/*
 * Builds in code a fixed-width window with an indeterminate bar that a worker thread drives. Begin
 * and SetTaskName post label updates to the window's dispatcher. The Cancel button raises a flag
 * that the worker polls through IsAborting, and End posts the close. Because End runs through the
 * dispatcher and records _ended, the Loaded handler also closes a window whose End arrived before
 * it was shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ModelInterface;

namespace WPFCommon.Controls.Progress
{
    /// <summary>
    /// Modal progress window for work running on another thread: the worker reports through
    /// IProgressCallback (from any thread), and End closes the window, even when it comes before
    /// the window is shown.
    /// </summary>
    public class ProgressWindowWpf : Window, IProgressCallback
    {
        private readonly TextBlock _taskName = new TextBlock { Margin = new Thickness(0, 0, 0, 8) };
        /// <summary>
        /// Written on the UI thread by Cancel and on the caller's thread by Begin, and read from
        /// the worker; volatile keeps each read current.
        /// </summary>
        private volatile bool _isAborting;
        /// <summary>
        /// Touched only on the UI thread, inside End's posted action and the Loaded handler, so it
        /// needs no lock.
        /// </summary>
        private bool _ended;

        /// <param name="canCancel">Shows a Cancel button that sets IsAborting.</param>
        /// <param name="topmost">Keeps the window above all others.</param>
        public ProgressWindowWpf(bool canCancel, bool topmost)
        {
            Title = "Progress";
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStyle = WindowStyle.ToolWindow;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            Topmost = topmost;

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(_taskName);
            panel.Children.Add(new ProgressBar { Height = 18, IsIndeterminate = true });
            if (canCancel)
            {
                var cancel = new Button { Content = "Cancel", Width = 80, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
                // Disabling the button makes further clicks do nothing; the flag stays set until
                // the next Begin clears it.
                cancel.Click += (s, e) => { _isAborting = true; cancel.IsEnabled = false; };
                panel.Children.Add(cancel);
            }
            Content = panel;
            Loaded += (s, e) => { if (_ended) Close(); };
        }

        public bool IsAborting => _isAborting;

        public bool? ShowDialog(Window owner)
        {
            Owner = owner;
            return ShowDialog();
        }

        public void Begin()
        {
            Begin("");
        }

        public void Begin(string taskName = "")
        {
            _isAborting = false;
            SetTaskName(taskName);
        }

        public void SetTaskName(string taskName)
        {
            // BeginInvoke returns at once, so a worker thread can report without waiting for the
            // UI.
            Dispatcher.BeginInvoke(new Action(() => _taskName.Text = taskName));
        }

        public void End()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _ended = true;
                if (IsLoaded)
                    Close();
            }));
        }

        public void Run()
        {
            // Invoke blocks the calling thread until the modal dialog closes.
            Dispatcher.Invoke(() => ShowDialog());
        }

        public void RunInvoke(Action action)
        {
            Dispatcher.Invoke(action);
        }
    }
}
