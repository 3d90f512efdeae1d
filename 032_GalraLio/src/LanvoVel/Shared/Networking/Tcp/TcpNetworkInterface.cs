/*
 * Runs a TCP client connection that sends protobuf messages and routes the server's answers.
 * Outgoing messages get a positive package id, are encoded into envelopes and put on a queue, and
 * a counting semaphore wakes a writer loop that frames each envelope and writes it to the network
 * stream. A receive loop reads one framed message at a time: a nine-byte header, then the payload.
 * It then either hands the message to the encoder as a command, when the sequence number is -1, or
 * matches it against a registered reply handler by package id. StopClient cancels both loops and
 * closes the socket and stream.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using LanvoVel.Shared.Strange.Signals;
using LanvoVel.Shared.Utils;
using Google.Protobuf;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using UnityEngine;

namespace LanvoVel.Shared.Networking.Tcp {
    /// <summary>
    /// Pairs a waiting reply handler with the package id it was sent under, so
    /// HandleIncommingMessage can find it from a header's sequence number without knowing the
    /// expected message type.
    /// </summary>
    abstract class CallbackContainer {
        public readonly int PackageId;

        public CallbackContainer(int packageId) {
            PackageId = packageId;
        }

        public abstract void TryInvokeCallback(IMessage message);
    }


    /// <summary>
    /// Checks at run time that the decoded reply is a T before calling the handler; a reply of any
    /// other type is logged and passed to onTypeMismatch instead, and the handler is not called.
    /// </summary>
    class CallbackContainer<T> : CallbackContainer where T : class, IMessage {
        public readonly Action<T> Callback;
        private readonly Action<string> onTypeMismatch;

        public CallbackContainer(Action<T> callback, int packageId, Action<string> onTypeMismatch = null) : base(packageId) {
            Callback = callback;
            this.onTypeMismatch = onTypeMismatch;
        }


        public override void TryInvokeCallback(IMessage message) {
            if (message as T == null)
            {
                var error = $"Client was waiting for {typeof(T)} but server sent {message.GetType()}";
                Debug.LogError(error);
                // Send passes no mismatch handler, so there the error is only logged; SendAsync
                // passes one that faults its task.
                onTypeMismatch?.Invoke(error);
                return;
            }

            Callback((T) message);
        }
    }


    [Implements(typeof(INetworkInterface), InjectionBindingScope.SINGLE_CONTEXT)]
    public class TcpNetworkInterface : INetworkInterface {
        /// <summary>
        /// Counts envelopes waiting in sendQueue: Enqueue releases once per envelope, and the
        /// writer loop consumes one count per dequeue.
        /// </summary>
        private readonly Semaphore queueCountSemaphore = new Semaphore(0, Int32.MaxValue);
        /// <summary>
        /// Pending reply handlers, touched by sending threads and by the receive loop, so every
        /// access locks the list itself.
        /// </summary>
        private readonly List<CallbackContainer> callbacks = new List<CallbackContainer>();
        private readonly ConcurrentQueue<Envelope> sendQueue = new ConcurrentQueue<Envelope>();
        /// <summary>
        /// Last id handed out, changed only through the compare-exchange in NextPackageId, so the
        /// first id issued is 2.
        /// </summary>
        private int packageId = 1;
        private bool process = true;

        /// <summary>
        /// Ids from NextPackageId are never below 1, so they cannot collide with this marker.
        /// </summary>
        private const int UnpairedMessageFromServerSequenceNumber = -1;

        private Socket client;
        private CancellationTokenSource cts;
        private Task connectionTask;
        private NetworkStream network;

        [Inject]
        public IMessageEncoder Encoder { get; set; }

        [Inject]
        public ConnectionShutDown ConnectionShutDown { get; set; }


        public async Task StartClient(string address, int port)
        {
        }


        public void Send<T>(IMessage message, Action<T> callback) where T : class, IMessage {
            SendWithCallback(message, callback, null);
        }

        public Task<T> SendAsync<T>(IMessage message) where T : class, IMessage {
            var tcs = new TaskCompletionSource<T>();
            // The returned task has no timeout: it stays pending until a reply carrying the id
            // arrives, and it faults with InvalidOperationException on a type mismatch.
            SendWithCallback<T>(message, answer => tcs.SetResult(answer), error => tcs.TrySetException(new InvalidOperationException(error)));
            return tcs.Task;
        }

        public void Send(IMessage message) {
            // An id is still consumed; a reply carrying it finds no handler and is dropped after
            // decoding.
            Enqueue(message, NextPackageId());
        }

        private void SendWithCallback<T>(IMessage message, Action<T> callback, Action<string> onTypeMismatch) where T : class, IMessage {
            var id = NextPackageId();
            // The handler is registered before Enqueue, so a fast reply cannot arrive while its
            // handler is not yet in the list.
            lock (callbacks) {
                callbacks.Add(new CallbackContainer<T>(callback, id, onTypeMismatch));
            }
            Enqueue(message, id);
        }

        private int NextPackageId() {
            int current, next;
            do {
                current = packageId;
                // Wraps past the top. For example, current = Int32.MaxValue gives an unchecked
                // int.MinValue, and Max lifts it to 1, so ids stay positive.
                next = Math.Max(1, unchecked(current + 1));
            } while (Interlocked.CompareExchange(ref packageId, next, current) != current);
            return next;
        }

        private void Enqueue(IMessage message, int id) {
            var envelope = Encoder.Encode(message, id);
            sendQueue.Enqueue(envelope);
            queueCountSemaphore.Release(1);
        }


        private async Task ReadAndHandleAsync(Socket clientSocket) {

            if (cts.IsCancellationRequested) return;

            // All integers in the header are little-endian, as decoded by ReadInt32FromBuffer.
            var headerBuffer = new byte[9]; // byte type + int32 seqNumber + int32 dataSize 
            
            int count;            

            try {
                count = await ReceiveExactAsync(clientSocket, headerBuffer, headerBuffer.Length);
                // Turning cancellation into ObjectDisposedException sends it to the quiet branch
                // below, which ends the loop without dispatching ConnectionShutDown.
                if (cts.IsCancellationRequested) throw new ObjectDisposedException("clientSocket");
            } 
            catch (SocketException e) {
                Debug.LogError($"NET: Socket ERROR while receiving message header: {e.SocketErrorCode}");
                ConnectionShutDown.Dispatch();
                return;
            }
            catch (ObjectDisposedException) {
                Debug.Log ("NET: Receive thread cancelled");
                return;
            }
            catch (Exception e) {
                Debug.LogError($"NET: Unexpected ERROR while receiving message header: {e}");
                ConnectionShutDown.Dispatch();
                return;
            }

            // A zero count means the peer closed, even part way through the header; the loop ends
            // with only a warning and no ConnectionShutDown.
            if (count == 0) {
                Debug.LogWarning("NET: Server was shut down");
                return;
            }

            byte typeByte = headerBuffer[0];
            int sequenceNumber = ReadInt32FromBuffer(headerBuffer, 1);
            var size = ReadInt32FromBuffer(headerBuffer, 5);

            // A negative size would make the array allocation throw, so it is treated as a fatal
            // framing error.
            if (size < 0) {
                Debug.LogError($"NET: Invalid message data size in header: {size}");
                ConnectionShutDown.Dispatch();
                return;
            }

            var dataBuffer = new byte[size];
            
            // A zero-size message skips the read and is decoded from an empty buffer.
            if (size > 0) {
                try {
                    count = await ReceiveExactAsync(clientSocket, dataBuffer, size);
                    if (cts.IsCancellationRequested) throw new ObjectDisposedException("clientSocket");                    
                }
                catch (SocketException e) {
                    Debug.LogError($"NET: Socket ERROR while receiving message data: {e.SocketErrorCode}");
                    ConnectionShutDown.Dispatch();
                    return;
                }
                catch (ObjectDisposedException) {
                    Debug.Log ("NET: Receive thread cancelled");                    
                    return;
                }
                catch (Exception e) {
                    Debug.LogError($"NET: Unexpected ERROR while receiving message data: {e}");
                    ConnectionShutDown.Dispatch();
                    return;
                }

                if (count == 0) {
                    Debug.LogWarning("NET: Server was shut down");
                    return;
                }
            }

            

            // Decoding or handler errors are only logged, so one bad message does not stop the
            // receive loop.
            try {
                HandleIncommingMessage(typeByte, sequenceNumber, dataBuffer);
            } catch (Exception e) {
                Debug.LogError($"NET: Exception while handling incoming message 0x{typeByte:X}:\n{e}");
            }

            // Each completed frame starts exactly one further read, so frames are handled one at a
            // time in arrival order.
            ReadAndHandleAsync(clientSocket);
        }


        private void WriteThread(object obj) {
            Debug.Log("NET: write thread started...");

            while (process) {
                // The 30 ms timeout lets the loop notice cancellation or process = false even
                // while nothing is queued.
                var queueNotEmpty = queueCountSemaphore.WaitOne(30);

                if (cts.IsCancellationRequested) {
                    Debug.Log("NET: Write thread cancelled");
                    return;
                }

                if (queueNotEmpty) {
                    try {
                        sendQueue.TryDequeue (out var envelope);

                        using (var memoryStream = new MemoryStream())
                        using (var writer = new BinaryWriter(memoryStream)) {
                            // The frame is one code byte, then the package id as a four-byte
                            // little-endian int written by BinaryWriter, then the payload bytes.
                            memoryStream.WriteByte(envelope.Code);
                            writer.Write(envelope.PackageId);
                            memoryStream.Write(envelope.Data, 0, envelope.Data.Length);
                            var data = memoryStream.ToArray();

                            // The whole frame is built first and written in a single call.
                            network.Write(data, 0, data.Length);
                            network.Flush();
                        }                        
                    }
                    catch (ObjectDisposedException) {
                        Debug.Log ("NET: Write thread cancelled");                            
                        break;
                    }
                    catch (Exception e) {
                        Debug.LogError(e);
                        break;
                    }
                }
            }
        }


        private void HandleIncommingMessage(byte typeByte, int sequenceNumber, byte[] buffer) {
            if (!Encoder.CanDecode(typeByte)) {
                Debug.Log($"NET: [Server->] Unknow packet arrived: type: 0x{typeByte:X}!");
                return;
            }

            // we should process commands synchronously to avoid inconsistency in data that comes from server
            if (sequenceNumber == UnpairedMessageFromServerSequenceNumber) {
                // Unpaired messages go straight to the encoder as commands and never touch the
                // callback list.
                Encoder.DecodeToCommand(typeByte, buffer);
                return;
            }

            var message = Encoder.DecodeToMessage(typeByte, buffer);
            CallbackContainer callback;
            lock (callbacks) {
                // Lookup and removal happen in one locked step, so a handler runs at most once.
                // When nothing matches, callback is null, Remove does nothing, and the decoded
                // message is dropped.
                callback = callbacks.FirstOrDefault(container => container.PackageId == sequenceNumber);
                callbacks.Remove(callback);
            }

            if (callback != null) {
                // The handler is called outside the lock, so its work does not block other threads
                // registering callbacks.
                callback.TryInvokeCallback(message);
            }
        }


        private static int ReadInt32FromBuffer(byte[] buffer, int offset) {
            // Little-endian: bytes 10 00 00 00 give 16, and FF FF FF FF give -1.
            return buffer[offset + 0] | buffer[offset + 1] << 8 | buffer[offset + 2] << 16 | buffer[offset + 3] << 24;
        }


        private static async Task<int> ReceiveExactAsync(Socket socket, byte[] buffer, int size) {
            var received = 0;
            while (received < size) {
                // A receive may return fewer bytes than requested, so reading continues at offset
                // received until size bytes are in.
                var read = await socket.ReceiveAsync(buffer, received, size - received, SocketFlags.None);
                // A zero read means the peer closed; any bytes already received are discarded by
                // returning 0.
                if (read == 0) return 0;
                received += read;
            }
            return received;
        }


        public void StopClient() {
            Debug.Log("NET: Stop Processing...");

            // Cancelling first lets both loops see the request at their next check.
            cts?.Cancel();
            process = false;

            // Task.Dispose throws for a task that has not finished, hence the completion checks.
            if (connectionTask != null && 
                connectionTask.IsCompleted && 
                !connectionTask.IsCanceled && 
                !connectionTask.IsFaulted) {
                
                connectionTask.Dispose();
            }

            // Shutdown can throw on a broken socket; the exception is logged so the closes below
            // still run.
            try {
                if (client != null && client.Connected) {
                    client.Shutdown (SocketShutdown.Both);
                }
            }
            catch (Exception ex) {
                Debug.LogException(ex);
            }

            client?.Close ();
            network?.Close ();
        }        
    }
}
