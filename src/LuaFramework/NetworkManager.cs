/*
 * Connects the socket client to the main thread. The socket's events are pushed onto a static
 * queue from whatever thread raises them, and Update drains that queue once per frame. It sends
 * each event through the facade's DISPATCH_MESSAGE command. Sending, connecting and closing pass
 * straight to the SocketClient created in Awake.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace LuaFramework {
    public enum ADDRESSFAM {
        IPv4, IPv6
    }

    /// <summary>
    /// Owns the socket session. Events from any thread are queued and handed to the facade on the
    /// main thread as KeyValuePair(code, payload), which SocketCommand passes to Lua.
    /// </summary>
    public class NetworkManager : Manager {
        private static NetworkManager instance;
        private SocketClient socket;
        /// <summary>
        /// Shared by all threads and static, so events added before this component wakes are kept.
        /// Every access goes through lock(events).
        /// </summary>
        private static readonly Queue<KeyValuePair<int, string>> events = new Queue<KeyValuePair<int, string>>();

        public static NetworkManager Instance {
            get { return instance; }
        }

        public SocketClient SocketClient {
            get { return socket; }
        }

        void Awake() {
            instance = this;
            // Created and registered on wake; OnDestroy unregisters the same client.
            socket = new SocketClient();
            socket.OnRegister();
        }

        public static void AddEvent(int _event, string data) {
            lock (events) {
                events.Enqueue(new KeyValuePair<int, string>(_event, data));
            }
        }

        void Update() {
            // Takes one event at a time under the lock and dispatches it outside, so socket
            // threads are not blocked while a command runs. Events queued during dispatch are
            // handled in the same frame.
            while (true) {
                KeyValuePair<int, string> e;
                lock (events) {
                    if (events.Count == 0) break;
                    e = events.Dequeue();
                }
                AppFacade.Instance.SendMessageCommand(NotiConst.DISPATCH_MESSAGE, e);
            }
        }

        public void SendConnect() {
            socket.SendConnect();
        }

        public void SendMsgPack(string json) {
            socket.SendMsgPack(json);
        }

        public void Close() {
            socket.Close();
        }

        /// <summary>
        /// "address&&ipv6" or "address&&ipv4" for the host; null when it cannot be resolved.
        /// </summary>
        public string GetIPv6(string host) {
            IPAddress address;
            if (!IPAddress.TryParse(host, out address)) {
                IPAddress[] all = Dns.GetHostAddresses(host);
                if (all.Length == 0) return null;
                address = all[0];
            }
            string family = address.AddressFamily == AddressFamily.InterNetworkV6 ? "ipv6" : "ipv4";
            return address + "&&" + family;
        }

        void OnDestroy() {
            socket.OnRemove();
        }
    }
}
