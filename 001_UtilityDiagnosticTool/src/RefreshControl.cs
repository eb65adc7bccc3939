/*
 * Runs the WPF dispatcher's pending work synchronously. DoEvents pushes a nested DispatcherFrame
 * and queues ExitFrame at Background priority, so all work queued at a higher priority, such as
 * input and rendering, runs before ExitFrame ends the frame.
 */
using System.Windows;
using System.Windows.Threading;

namespace UtilityDiagnosticTool
{
    public class RefreshControl : Application
    {
        public static void DoEvents()
        {
            DispatcherFrame nestedFrame = new DispatcherFrame();
            DispatcherOperation exitOp = Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background,
                exitFrameCallback,nestedFrame);
            Dispatcher.PushFrame(nestedFrame);
            // If the frame ended some other way, the queued exit is aborted.
            if (exitOp.Status != DispatcherOperationStatus.Completed)
            {
                exitOp.Abort();
            }
        }

        private static DispatcherOperationCallback exitFrameCallback =
            new DispatcherOperationCallback(ExitFrame);

        private static object ExitFrame(object state)
        {
            DispatcherFrame frame = state as DispatcherFrame;
            frame.Continue = false;
            return null;
        }
    }
}
