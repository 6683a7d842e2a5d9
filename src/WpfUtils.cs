/*
 * Shared WPF helpers. A cached design-mode check is built on TryGet, which swallows exceptions.
 * FindVisualChildren searches the visual tree breadth-first. The InvokeIfRequired overloads run
 * code inline on the owning thread and otherwise call Dispatcher.Invoke and wait for the result.
 * PerformButtonClick and MainWindow's grid code both use them to reach the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Forms = System.Windows.Forms;

namespace LegacyInvoicingApp
{
    public static class WpfUtils
    {
        /// <summary>
        /// Null until the first read, then cached for the rest of the process.
        /// </summary>
        private static bool? _isDesignTime = null;

        public static bool IsDesignTime
        {
            get
            {
                if (!_isDesignTime.HasValue)
                {
                    // If the check throws, TryGet returns true, so a failed check counts as design
                    // mode.
                    _isDesignTime = TryGet(() => DesignerProperties.GetIsInDesignMode(new DependencyObject()), true);
                }

                return _isDesignTime.Value;
            }
        }

        /// <summary>
        /// Returns defaultValue when func is null or throws; every exception is swallowed.
        /// </summary>
        public static T TryGet<T>(Func<T> func, T defaultValue = default)
        {
            T result = defaultValue;

            try
            {
                if (func != null)
                {
                    result = func();
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// An iterator: the null check and the search run only when enumeration starts, and the
        /// parent itself is never yielded.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent)
          where T : DependencyObject
        {
            if (parent == null)
            {
                throw new System.ArgumentNullException(nameof(parent));
            }

            Queue<DependencyObject> queue = new Queue<DependencyObject>(new[] { parent });
            while (queue.Any())
            {
                DependencyObject reference = queue.Dequeue();
                int count = VisualTreeHelper.GetChildrenCount(reference);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(reference, i);

                    if (child is T match)
                    {
                        yield return match;
                    }

                    // Matches are queued too, so matches nested inside matches are also found.
                    queue.Enqueue(child);
                }
            }
        }

        /// <summary>
        /// Does nothing for a null or disabled element; otherwise it focuses the element on its
        /// dispatcher thread and invokes it.
        /// </summary>
        public static void PerformButtonClick(this UIElement button)
        {
            if (button != null)
            {
                button.Dispatcher.InvokeIfRequired(() =>
                {
                    if (button.IsEnabled)
                    {
                        button.Focus();

                        // Pumps the Windows Forms message loop five times, so pending messages
                        // such as the focus change are handled before the invoke.
                        for (int i = 0; i < 5; i++)
                        {
                            Forms.Application.DoEvents();
                            System.Threading.Thread.Yield();
                        }

                        // The click goes through the automation peer's Invoke pattern; an element
                        // without a peer, or without that pattern, is not clicked.
                        var peer = UIElementAutomationPeer.CreatePeerForElement(button);
                        if (peer == null)
                        {
                            peer = UIElementAutomationPeer.CreatePeerForElement(button);
                        }

                        (peer?.GetPattern(PatternInterface.Invoke) as IInvokeProvider)?.Invoke();
                    }
                });
            }
        }

        /// <summary>
        /// Runs the action inline when the dispatcher is null or the current thread owns it,
        /// otherwise blocks on Invoke; a null action does nothing.
        /// </summary>
        public static void InvokeIfRequired(this Dispatcher dispatcher, System.Action action)
        {
            if (action != null)
            {
                if (dispatcher == null || dispatcher.CheckAccess())
                {
                    action();
                }
                else
                {
                    dispatcher.Invoke(action);
                }
            }
        }

        public static T InvokeIfRequired<T>(this Dispatcher dispatcher, Func<T> action)
        {
            T result = default;

            // Task-typed results are rejected before anything else, even for a null action,
            // because Invoke would return the task without waiting for it.
            if (typeof(Task).IsAssignableFrom(typeof(T)))
            {
                throw new System.InvalidOperationException($"You can't use {nameof(InvokeIfRequired)} for asynchronous Tasks!");
            }

            // A null action yields default(T).
            if (action != null)
            {
                if (dispatcher == null || dispatcher.CheckAccess())
                {
                    result = action();
                }
                else
                {
                    result = dispatcher.Invoke(action);
                }
            }

            return result;
        }
    }
}
