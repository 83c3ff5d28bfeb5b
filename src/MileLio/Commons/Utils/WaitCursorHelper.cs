/*
 * Puts the wait cursor on an element, or on the application's main window when none is given, and
 * on Mouse.OverrideCursor for the whole application, then restores the element's earlier cursor on
 * Dispose, so it suits a using block. If the element already shows the wait cursor, nothing is
 * changed and Dispose does nothing. TemporaryDispose and TemporaryUnDispose lift and reapply the
 * cursor partway through, while SuspendDispose and UnSuspendDispose turn Dispose off and back on.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MileLio.Commons.Utils
{
    public class WaitCursorHelper : IDisposable
    {
        private Cursor _oldCursor;

        private FrameworkElement window;

        private bool ChangeCursor { get; set; }

        private Cursor _WindowTempCursor;
        private Cursor _MouseTempCursor;

        private bool OldChangeCursor;

        public WaitCursorHelper(FrameworkElement w)
        {
            if (w != null)
            {
                window = w;
            }
            else
            {
                window = Application.Current.MainWindow;
            }
            if (window != null)
            {
                _oldCursor = window.Cursor;
                if (_oldCursor != Cursors.Wait)
                {
                    ChangeCursor = true;
                    window.Cursor = Mouse.OverrideCursor = Cursors.Wait;
                }
            }
        }

        public void Dispose()
        {
            if (ChangeCursor)
            {
                if (window != null)
                {
                    window.Cursor = _oldCursor;
                }
                // The global override is set to the element's old cursor, not to whatever override
                // was active before.
                Mouse.OverrideCursor = _oldCursor;
            }
        }

        public void TemporaryDispose()
        {
            // Captures the cursor in effect, normally the wait cursor, before restoring, so
            // TemporaryUnDispose can reapply it; window is read with no null check here.
            Cursor defaultcursor = window.Cursor != null ? window.Cursor : Mouse.OverrideCursor;
            _WindowTempCursor = defaultcursor;
            _MouseTempCursor = defaultcursor;
            this.Dispose();
        }

        public void TemporaryUnDispose()
        {
            window.Cursor = Mouse.OverrideCursor = _MouseTempCursor;
        }

        public static void ResetCursor(Control w)
        {
            if (w != null)
            {
                w.Cursor = Cursors.Arrow;
            }
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        public void SuspendDispose()
        {
            this.OldChangeCursor = ChangeCursor;
            this.ChangeCursor = false;
        }

        public void UnSuspendDispose()
        {
            this.ChangeCursor = OldChangeCursor;
        }
    }

    public static class WaitCursorHelperExt 
    {
        public static void DisposeIfNotNull(this WaitCursorHelper wait)
        {
            if (wait != null)
                wait.Dispose();
        }
    }
}
