// Stand-in for the Unity engine (UnityEngine): WWW (a real HTTP GET) on a background task, WWWForm,
// and Ping (a real ICMP ping) on a thread of its own, while the game polls isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        // Stand-in extra: URL prefix -> replacement prefix, applied before each request (the longest
        // matching prefix wins), so that a test can point a fixed address at this machine.
        public static readonly Dictionary<string, string> redirects = new Dictionary<string, string>();

        private volatile bool m_IsDone;
        private string m_Text = string.Empty;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;

        // Starts the GET at once.
        public WWW(string url)
        {
            string target = Redirect(url);
            Task.Run(() => Fetch(target));
        }

        private static string Redirect(string url)
        {
            string bestPrefix = null;
            lock (redirects)
            {
                foreach (KeyValuePair<string, string> pair in redirects)
                {
                    if (url.StartsWith(pair.Key, StringComparison.Ordinal) && (bestPrefix == null || pair.Key.Length > bestPrefix.Length))
                    {
                        bestPrefix = pair.Key;
                    }
                }
                return bestPrefix == null ? url : redirects[bestPrefix] + url.Substring(bestPrefix.Length);
            }
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(url).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    m_Bytes = body;
                    m_Text = Encoding.UTF8.GetString(body);
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        public string text
        {
            get { return m_IsDone ? m_Text : string.Empty; }
        }

        public byte[] bytes
        {
            get { return m_IsDone ? m_Bytes : new byte[0]; }
        }

        // Null on success; set on a failure or a non-2xx status.
        public string error
        {
            get { return m_IsDone ? m_Error : null; }
        }

        public override bool keepWaiting
        {
            get { return !m_IsDone; }
        }
    }

    public sealed class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        // The fields url-encoded: name=value&name=value.
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    if (i > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(m_Fields[i].Key)).Append('=').Append(Uri.EscapeDataString(m_Fields[i].Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    // Not a yield instruction: a coroutine that yields it simply waits one frame.
    public sealed class Ping
    {
        private volatile bool m_IsDone;
        private int m_Time = -1;

        // A thread of its own, as the engine's native ping: a busy thread pool would hold it back past
        // the game's timeout, which counts game time.
        public Ping(string address)
        {
            new Thread(() => Send(address)) { IsBackground = true }.Start();
        }

        private void Send(string address)
        {
            try
            {
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                {
                    System.Net.NetworkInformation.PingReply reply = ping.Send(address, 4000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) m_Time = (int)reply.RoundtripTime;
                }
            }
            catch (Exception)
            {
                m_Time = -1;
            }
            finally
            {
                m_IsDone = true;
            }
        }

        public bool isDone
        {
            get { return m_IsDone; }
        }

        // Round trip in milliseconds, -1 on failure.
        public int time
        {
            get { return m_IsDone ? m_Time : -1; }
        }
    }
}
