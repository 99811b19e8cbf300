/*
 * Accepts inbound connections on the named pipe "ScopeOneImport" in a background task. It reads
 * one string per connection and hands it to the callback on the WPF UI thread until disposed.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ObraNex.MAT.Models
{
    internal class PipeServer : IDisposable
    {
        private readonly Action<string> _onReceived;

        public PipeServer(Action<string> onReceived)
        {
            _onReceived = onReceived;
        }

        private CancellationTokenSource _stop = new CancellationTokenSource();

        public void Start()
        {
            Task.Run(async () =>
            {
                while (!_stop.IsCancellationRequested)
                {
                    // Allows at most one server instance, and each pass creates a fresh stream
                    // that is disposed after one message.
                    using (var namedPipeServerStream = new NamedPipeServerStream("ScopeOneImport", PipeDirection.In, 1))
                    {
                        // Dispose during the wait makes this throw OperationCanceledException,
                        // which ends the loop and the task.
                        await namedPipeServerStream.WaitForConnectionAsync(_stop.Token);

                        var streamString = new StreamString(namedPipeServerStream);
                        var path = streamString.ReadString();

                        // A string read after Dispose is dropped. Invoke blocks until the callback
                        // returns, so no new client is accepted in the meantime.
                        if (!_stop.IsCancellationRequested)
                            Application.Current.Dispatcher.Invoke(() => _onReceived(path));
                    }
                }
            });
        }

        public void Dispose()
        {
            _stop.Cancel();
        }
    }
}
