/*
 * Pulls an MJPEG stream over HTTP on a background thread and cuts it into JPEG frames by their
 * start and end markers. The source string is parsed into a Uri, which supplies the host, the
 * port, a URL without credentials, and the Basic auth user and password. Start launches one reader
 * per run with its own cancellation source. Stop cancels that run, which also disposes the
 * response stream so a blocked read ends. Frames go into a locked queue for the caller and are
 * also pushed through onDataCallback on the reader thread. Errors raised when no cancellation was
 * requested reach onErrorCallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace syvelin{namespace Video{
    /// <summary>
    /// Reads an MJPEG stream (multipart JPEG frames) over HTTP on its own thread and queues the frames.
    /// </summary>
    public class MjpegStream : IMjpegStream {
        public delegate void PtrOnErrorCallback(IMjpegStream sender, object info);
        public delegate void PtrOnDataCallback(IMjpegStream sender, byte[] frame);

        /// <summary>
        /// Every stream instance shares one HttpClient.
        /// </summary>
        static readonly HttpClient  client      = new HttpClient();

        string                      _source     = string.Empty;
        Uri                         _uri;
        Queue<byte[]>               _frames     = new Queue<byte[]>();
        CancellationTokenSource     _cancel;

        PtrOnErrorCallback          _onErrorCallback;
        PtrOnDataCallback           _onDataCallback;

        public string  host     {get { return _uri != null ? _uri.Host : string.Empty; }}
        public ushort  port     {get { return _uri != null ? (ushort)_uri.Port : (ushort)0; }}
        /// <summary>
        /// Rebuilding through UriBuilder drops the user name and password, so the request URL and
        /// Dump carry no credentials.
        /// </summary>
        public string  url      {get { return _uri != null ? new UriBuilder(_uri) { UserName = string.Empty, Password = string.Empty }.Uri.AbsoluteUri : string.Empty; }}
        public string  user     {get { return Uri.UnescapeDataString(userInfo(0)); }}
        public string  password {get { return Uri.UnescapeDataString(userInfo(1)); }}
        public string  source
        {
            get { return _source; }
            set
            {
                _source = value;
                // An invalid or relative source leaves _uri null. The properties then return empty
                // values, and a reader thread reports the error.
                Uri.TryCreate(value, UriKind.Absolute, out _uri);
            }
        }
        public PtrOnErrorCallback  onErrorCallback {get { return _onErrorCallback; } set { _onErrorCallback = value; }}
        public PtrOnDataCallback   onDataCallback  {get { return _onDataCallback; } set { _onDataCallback = value; }}

        public void Start() {
            // A second Start while a run is active does nothing.
            if (_cancel != null) return;
            CancellationTokenSource cancel = new CancellationTokenSource();
            _cancel = cancel;
            Thread thread = new Thread(() => read(cancel));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop() {
            if (_cancel == null) return;
            // Cancel only signals the thread. _cancel becomes null at once, so Start can launch a
            // new reader before the old one has finished.
            _cancel.Cancel();
            _cancel = null;
        }

        public byte[] DequeueFrame() {
            // Every queue access locks _frames, which the reader thread also uses. PeekFrame
            // returns the oldest frame without removing it.
            lock (_frames) return _frames.Count > 0 ? _frames.Dequeue() : null;
        }

        public byte[] PeekFrame() {
            lock (_frames) return _frames.Count > 0 ? _frames.Peek() : null;
        }

        public void DeleteAllFrames() {
            lock (_frames) _frames.Clear();
        }

        public string Dump() {
            lock (_frames) return "MjpegStream " + url + " running=" + (_cancel != null) + " frames=" + _frames.Count;
        }

        string userInfo(int index) {
            // User info splits at the first colon only, so a password may contain colons: "u:p:q"
            // gives user "u" and password "p:q".
            string[] parts = _uri != null ? _uri.UserInfo.Split(new char[] {':'}, 2) : new string[0];
            return index < parts.Length ? parts[index] : string.Empty;
        }

        // the reader thread: a JPEG frame runs from its SOI marker (FF D8) to its EOI marker (FF D9)
        void read(CancellationTokenSource cancel) {
            CancellationToken token = cancel.Token;
            try {
                if (_uri == null) throw new UriFormatException("invalid source: " + _source);

                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
                // A Basic authorization header is sent only when the source contains user info.
                if (_uri.UserInfo.Length > 0) {
                    request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic",
                        Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)));
                }
                // ResponseHeadersRead returns as soon as the headers arrive, so the endless body
                // is read as a stream rather than buffered.
                HttpResponseMessage response = client.Send(request, HttpCompletionOption.ResponseHeadersRead, token);
                response.EnsureSuccessStatusCode();
                Stream stream = response.Content.ReadAsStream(token);
                // Cancelling disposes the stream so that a Read blocked on the network stops.
                // Anything thrown then is not reported, because the token is cancelled.
                token.Register(stream.Dispose);

                byte[] buffer = new byte[64 * 1024];
                MemoryStream frame = null;
                // previous carries the last byte over from one read to the next, so a marker split
                // across two buffers is still found.
                int previous = -1;
                int count;

                while (!token.IsCancellationRequested && (count = stream.Read(buffer, 0, buffer.Length)) > 0) {
                    for (int i = 0; i < count; i++) {
                        int current = buffer[i];
                        if (frame == null) {
                            // Outside a frame, bytes are dropped until FF is followed by D8. A
                            // frame keeps both its markers, for example FF D8 … FF D9.
                            if (previous == 0xFF && current == 0xD8) {
                                frame = new MemoryStream();
                                frame.WriteByte(0xFF);
                                frame.WriteByte(0xD8);
                                current = -1;
                            }
                        } else {
                            frame.WriteByte((byte)current);
                            if (previous == 0xFF && current == 0xD9) {
                                byte[] data = frame.ToArray();
                                frame = null;
                                current = -1;
                                lock (_frames) _frames.Enqueue(data);
                                // This callback runs on the reader thread after the frame is
                                // queued. An exception thrown from it ends the reading through the
                                // catch.
                                if (_onDataCallback != null) _onDataCallback(this, data);
                            }
                        }
                        previous = current;
                    }
                }
                // A stream that ends without a Stop is reported as an error.
                if (!token.IsCancellationRequested) throw new EndOfStreamException("stream closed by " + host);
            } catch (Exception e) {
                if (!token.IsCancellationRequested && _onErrorCallback != null) _onErrorCallback(this, e.Message);
            } finally {
                // _cancel is cleared only if it still belongs to this run, so Start works again
                // after the reader ends by itself, while a newer run begun after Stop is left
                // alone.
                Interlocked.CompareExchange(ref _cancel, null, cancel);
            }
        }
    }
}   }
