/*
 * Tests NetworkManager's socket session, either against World.Server or against a raw TcpListener
 * that writes frames built by Frame. Connect boots the world, sends every Lua socket event into
 * the Got table, connects and waits for the first event, which must carry the expected code. A
 * frame is one flag byte (1 means gzip), a 4-byte big-endian body length, then a MessagePack body.
 * unBackMsg holds the requests that are still waiting for their answer.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using LuaFramework;
using MsgPack;
using MsgPack.Serialization;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>The socket session, the framing rules and a dropped connection.</summary>
    public class SocketTests
    {
        static NetworkManager Connect(int port, int code = Protocal.Connect)
        {
            World.Boot();
            // Each event from the socket is stored in Got as its code and JSON, in arrival order.
            World.Lua.DoString("Got = {} Network.OnSocket = function(code, json) Got[#Got + 1] = { code = code, json = json } end");
            AppConst.SocketAddress = "127.0.0.1";
            AppConst.SocketPort = port;
            NetworkManager nm = World.Mgr<NetworkManager>();
            nm.SendConnect();
            // The first event must be the connect result, or Protocal.Exception when nothing
            // listens on the port.
            Assert.True(StandIn.RunUntil(() => Count() >= 1));
            Assert.Equal(code, World.Do<int>("return Got[1].code"));
            return nm;
        }

        static int Count() { return World.Do<int>("return #Got"); }
        /// <summary>
        /// Got is a Lua table, so index 1 is the first event.
        /// </summary>
        static string Json(int i) { return World.Do<string>("return Got[" + i + "].json"); }

        [Fact]
        public void SessionSendsReceivesAndReconnects()
        {
            NetworkManager nm = Connect(World.Server.SocketPort);
            nm.SendMsgPack("{\"c\": 2001, \"name\": \"hero\"}");
            // The request code is sent as a string here and is not kept in unBackMsg, unlike the
            // "4001" request in the next test.
            nm.SendMsgPack("{\"c\": \"10229\"}");
            Assert.False(nm.SocketClient.unBackMsg.ContainsKey("10229"));
            Assert.True(StandIn.RunUntil(() => Count() >= 3));

            // The server answers each request with its code plus one: 2001 is answered by 2002 and
            // 10229 by 10230.
            Assert.Equal(2002, World.Do<int>("return Got[2].code"));
            // The client sends the numeric code 2001 as the string "2001", as both the echoed body
            // and the recorded server request show.
            Assert.Equal("{\"m\":2002,\"d\":{\"c\":\"2001\",\"name\":\"hero\"}}", Json(2));
            Assert.Equal(10230, World.Do<int>("return Got[3].code"));
            Assert.Empty(nm.SocketClient.unBackMsg);
            Assert.Contains("{\"c\":\"2001\",\"name\":\"hero\"}", World.Server.Requests);

            // Closing the session clears loggedIn; a new SendConnect must then produce another
            // code 101 event among the later events.
            nm.Close();
            Assert.False(AppConst.loggedIn);
            nm.SendConnect();
            Assert.True(StandIn.RunUntil(() => World.Do<bool>("for i = 4, #Got do if Got[i].code == 101 then return true end end return false")));
            nm.SendMsgPack("{\"c\": \"3001\"}");
            Assert.True(StandIn.RunUntil(() => World.Do<int>("return Got[#Got].code") == 3002));
        }

        [Fact]
        public void RequestIsKeptUntilItsAnswer()
        {
            using (var raw = new TcpListener(IPAddress.Loopback, 0))
            {
                raw.Start();
                // The raw listener has already started, so Connect can finish before
                // AcceptTcpClient picks up the connection.
                NetworkManager nm = Connect(((IPEndPoint)raw.LocalEndpoint).Port);
                NetworkStream s = raw.AcceptTcpClient().GetStream();
                nm.SendMsgPack("{\"c\": \"4001\"}");
                // The pending request is kept under its code, with its original text.
                Assert.Equal("{\"c\": \"4001\"}", nm.SocketClient.unBackMsg["4001"]);
                // A frame with an unrelated code leaves the pending request in place; only the
                // 4002 answer removes it.
                byte[] other = Frame(5001, false);
                s.Write(other, 0, other.Length);
                Assert.True(StandIn.RunUntil(() => Count() >= 2));
                Assert.True(nm.SocketClient.unBackMsg.ContainsKey("4001"));
                byte[] answer = Frame(4002, false);
                s.Write(answer, 0, answer.Length);
                Assert.True(StandIn.RunUntil(() => Count() >= 3));
                Assert.Empty(nm.SocketClient.unBackMsg);
            }
        }

        /// <summary>Several frames in one read, a frame split inside its header, a gzip body, a body shorter than a header, and a reconnect after a partial frame.</summary>
        [Fact]
        public void FramesAreCutFromTheStreamWhateverTheReads()
        {
            using (var raw = new TcpListener(IPAddress.Loopback, 0))
            {
                raw.Start();
                NetworkManager nm = Connect(((IPEndPoint)raw.LocalEndpoint).Port);
                NetworkStream s = raw.AcceptTcpClient().GetStream();
                var first = new MemoryStream();
                // One write carries two whole frames (the second one gzipped) and the first 3
                // bytes of a third frame, which is less than its 5-byte header.
                first.Write(Frame(11, false));
                first.Write(Frame(12, true));
                byte[] third = Frame(13, false);
                first.Write(third, 0, 3);
                s.Write(first.ToArray());
                Assert.True(StandIn.RunUntil(() => Count() >= 3));
                // The pauses send the rest of the third frame as separate reads: the first piece
                // finishes the header and starts the body, the second carries the remainder.
                System.Threading.Thread.Sleep(100);
                s.Write(third, 3, 10);
                System.Threading.Thread.Sleep(100);
                s.Write(third, 13, third.Length - 13);
                Assert.True(StandIn.RunUntil(() => Count() >= 4));

                Assert.Equal("11 12 13", World.Do<string>("return Got[2].code .. ' ' .. Got[3].code .. ' ' .. Got[4].code"));
                // The gzipped frame is decoded to the same JSON as a plain one.
                Assert.Equal("{\"m\":12,\"text\":\"" + new string('z', 40) + "\"}", Json(3));

                // This frame has a 4-byte body, shorter than the 5-byte header, and is sent in two
                // pieces; the test expects it to read as {"m":14}.
                byte[] tiny = { 0, 0, 0, 0, 4, 0x81, 0xA1, (byte)'m', 14 };
                s.Write(tiny, 0, 6);
                System.Threading.Thread.Sleep(100);
                s.Write(tiny, 6, 3);
                Assert.True(StandIn.RunUntil(() => Count() >= 5));
                Assert.Equal("{\"m\":14}", Json(5));

                // Eight bytes of a frame are sent and then the client reconnects; a frame on the
                // new connection must still read as 15.
                s.Write(third, 0, 8);
                System.Threading.Thread.Sleep(100);
                nm.SendConnect();
                s = raw.AcceptTcpClient().GetStream();
                Assert.True(StandIn.RunUntil(() => World.Do<bool>("for i = 6, #Got do if Got[i].code == 101 then return true end end return false")));
                s.Write(Frame(15, false));
                Assert.True(StandIn.RunUntil(() => World.Do<int>("return Got[#Got].code") == 15));
            }
        }

        [Fact]
        public void DroppedConnectionReachesLuaAsException()
        {
            Connect(World.Server.SocketPort);
            // The predicate drops the clients on every poll until the drop has produced a second
            // event.
            Assert.True(StandIn.RunUntil(() => { World.Server.DropClients(); return Count() >= 2; }));
            Assert.Equal(Protocal.Exception, World.Do<int>("return Got[2].code"));
        }

        [Fact]
        public void ConnectingWhereNothingListensReachesLuaAsException()
        {
            // Starting and then stopping a listener gives a local port on which nothing listens.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Connect(port, Protocal.Exception);
            Assert.False(AppConst.loggedIn);
        }

        /// <summary>
        /// Builds a frame with code m and 40 'z' characters. For example, a 300-byte body gives the
        /// length bytes 0, 0, 1, 44, since 300 &gt;&gt; 8 is 1 and 300 &amp; 255 is 44.
        /// </summary>
        static byte[] Frame(int m, bool gzip)
        {
            var map = new MessagePackObjectDictionary { ["m"] = m, ["text"] = new string('z', 40) };
            var ms = new MemoryStream();
            SerializationContext.Default.GetSerializer<MessagePackObject>().Pack(ms, new MessagePackObject(map));
            byte[] body = ms.ToArray();
            if (gzip)
            {
                var z = new MemoryStream();
                // Disposing the gzip stream flushes it, and leaveOpen keeps z readable afterwards.
                using (var g = new GZipStream(z, CompressionLevel.Optimal, true)) g.Write(body);
                body = z.ToArray();
            }
            var f = new byte[5 + body.Length];
            f[0] = (byte)(gzip ? 1 : 0);
            f[1] = (byte)(body.Length >> 24); f[2] = (byte)(body.Length >> 16); f[3] = (byte)(body.Length >> 8); f[4] = (byte)body.Length;
            Array.Copy(body, 0, f, 5, body.Length);
            return f;
        }
    }
}
