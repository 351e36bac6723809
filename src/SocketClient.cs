/*
 * Keeps one TCP connection to the game server, sends MessagePack requests and turns framed
 * MessagePack replies into NetworkManager events. OnRegister must run first to create the reader.
 * SendConnect closes any old client, picks an IPv6 form of the host if one is offered, and
 * connects asynchronously; OnConnect then starts the read loop and raises Protocal.Connect. Each
 * ReceiveCallback joins leftover bytes from pack with the new chunk and hands them to
 * DecodeToMsgPack. That method splits frames made of a 5-byte header (compress flag, length) plus
 * a body, keeping isReadHead, packageLen and pack between reads so partial frames survive. Sent
 * requests wait in unBackMsg until their reply arrives.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using Bases;
using MsgPack;
using MsgPack.Serialization;
using System.Net;
using System.Collections;
using ICSharpCode.SharpZipLib.GZip;
using LuaFramework;
using System.Text.RegularExpressions;
using static MyJson;
/// <summary>
/// 客户端And服務器交互類
/// </summary>
public class SocketClient {
    public TcpClient client = null;

    /// <summary>
    /// Request JSON keyed by its "c" value. SendMsgPack stores it and the decoder removes it when a
    /// reply whose "m" is one greater arrives. It is locked because the asynchronous socket
    /// callbacks also touch it.
    /// </summary>
    public Dictionary<string, string> unBackMsg = new Dictionary<string, string>();

    private NetworkStream outStream = null;
    private MemoryStream memStream;
    private BinaryReader2 reader;

    private const int MAX_READ = 8192;

    /// <summary>
    /// Receive buffer for a single BeginRead of at most 8192 bytes; Close replaces it with a fresh
    /// array.
    /// </summary>
    private byte[] byteBuffer = new byte[MAX_READ];
    private byte[] byteCache;
    /// <summary>
    /// Parse state carried between reads: isReadHead means the current frame's 5-byte header has
    /// already been consumed, and packageLen and isCompress describe its body.
    /// </summary>
    private bool isReadHead = false;
    private int packageLen;
    private bool isCompress;

    /// <summary>
    /// Bytes not yet decoded, either a body that is still short or a tail too short to finish a
    /// frame; ReceiveCallback puts it in front of the next chunk.
    /// </summary>
    private byte[] pack;
    public Action connectCall;

    /// <summary>
    /// 初始化游戏管理器
    /// </summary>
    public void OnRegister() {
        this.memStream = new MemoryStream();
        this.reader = new BinaryReader2(memStream);
    }

    /// <summary>
    /// 移除命令
    /// </summary>
    public void OnRemove() {
        this.Close();
    }
    /// <summary>
    /// 发送连接请求
    /// </summary>
    public void SendConnect() {
        ConnectServer(AppConst.SocketAddress, AppConst.SocketPort);
    }

    /// <summary>
    /// 连接服务器
    /// </summary>
    void ConnectServer(string host, int port) {
        // Close resets parse state and drops any previous client, so a reconnect starts from a
        // fresh stream and a header.
        Close();
        AppConst.loggedIn = false;
        try {
            string newServerIp = string.Empty;
            AddressFamily IPType = AddressFamily.InterNetwork;
            // GetIPType keeps the host as IPv4 unless NetworkManager reports an IPv6 form; the
            // empty check below falls back to the original host.
            this.GetIPType(host, out newServerIp, out IPType);

            if (string.IsNullOrEmpty(newServerIp)) {
                newServerIp = host;
            }
            Debug.Log("convertedFamily:" + newServerIp + "__" + port);

            client = new TcpClient(IPType);
            // Timeouts are in milliseconds, so one second each; NoDelay sends small requests
            // without Nagle buffering.
            client.SendTimeout = 1000;
            client.ReceiveTimeout = 1000;
            client.NoDelay = true;
            client.BeginConnect(newServerIp, port, new AsyncCallback(OnConnect), null);
        }
        catch (Exception e) {
            Close(); Debug.LogError("Socket Error:" + e.Message + "_" + Application.internetReachability);
        }
    }

    /// <summary>
    /// 连接上服务器
    /// </summary>
    void OnConnect(IAsyncResult asr) {
        try {
            client.EndConnect(asr);
            outStream = client.GetStream();

            // Reading starts before loggedIn is set and Connect is raised, so a reply to anything
            // sent from connectCall is already being listened for.
            ReceiveData();

            AppConst.loggedIn = true;
            NetworkManager.AddEvent(Protocal.Connect, string.Empty);
            if (connectCall != null) {
                connectCall();
            }
        }
        catch (System.Exception ex) {
            Debug.Log(ex.Message);

            // Any connect failure, including EndConnect throwing, is reported as
            // Protocal.Exception.
            NetworkManager.AddEvent(Protocal.Exception, string.Empty);
        }
    }

    /// <summary>
    /// 开始接收数据
    /// </summary>
    public void ReceiveData() {
        // ReceiveCallback calls this again after each completed read, which forms the read loop;
        // the loop stops when a read returns zero bytes or throws.
        client.GetStream().BeginRead(byteBuffer, 0, byteBuffer.Length, ReceiveCallback, null);
    }

    /// <summary>
    /// 写数据
    /// </summary>
    private void WriteMessage(byte[] message) {
        try {
            MemoryStream ms = null;
            using (ms = new System.IO.MemoryStream()) {
                ms.Position = 0;
                BinaryWriter writer = new BinaryWriter(ms);
                // The two-byte length prefix is written in BinaryWriter's little-endian order. The
                // cast wraps for bodies over 65535 bytes, so a 70000-byte message gets a prefix of
                // 4464.
                ushort msglen = (ushort)message.Length;
                writer.Write(msglen);
                writer.Write(message);
                writer.Flush();
                if (client != null && client.Connected) {
                    byte[] payload = ms.ToArray();
                    outStream.BeginWrite(payload, 0, payload.Length, new AsyncCallback(OnWrite), null);
                }
                else {
                    Util.LogOnScreen("client.connected----->>false");
                }
            }
        }
        catch (System.Exception ex) {
            Util.LogOnScreen("WriteMessage-----" + ex.StackTrace);
        }
    }

    /// <summary>
    /// 接收消息的回调方法，1.-盛放receiveBuffer,2-接收的是msgpack,3-解压缩
    /// </summary>
    /// <param name="asr"></param>
    private void ReceiveCallback(IAsyncResult asr) {
        try {
            if (client == null) {
                return;
            }
            int curRead = client.GetStream().EndRead(asr);
            // A zero-byte read means the peer closed the stream; it is reported as
            // Protocal.Exception and no further read is started.
            if (curRead > 0) {
                byte[] nowRecData = new byte[curRead];
                Array.Copy(byteBuffer, 0, nowRecData, 0, curRead);

                byte[] newByte = null;

                //有數據包缓存
                if (pack != null) {
                    // Example: 60 cached bytes plus a 100-byte chunk give a 160-byte array with
                    // the cached bytes first, so stream order is kept.
                    newByte = new byte[pack.Length + nowRecData.Length];
                    Array.Copy(pack, 0, newByte, 0, pack.Length);
                    Array.Copy(nowRecData, 0, newByte, pack.Length, nowRecData.Length);
                }
                else {
                    newByte = new byte[nowRecData.Length];
                    Array.Copy(nowRecData, 0, newByte, 0, nowRecData.Length);
                }

                nowRecData = null;
				// pack is cleared before decoding because DecodeToMsgPack refills it with whatever
				// is left over.
				pack = null;

                DecodeToMsgPack(newByte);
                //开始监听
                this.ReceiveData();
            }
            else {
                NetworkManager.AddEvent(Protocal.Exception, string.Empty);
            }
        }
        catch (System.Exception ex) {
            Debug.Log(ex.Message);

            NetworkManager.AddEvent(Protocal.Exception, string.Empty);
        }
    }


    /// <summary>
    /// 数据解包
    /// </summary>
    private void DecodeToMsgPack(byte[] data) {
        MemoryStream ms = new MemoryStream();
        // A fresh reader over this call's buffer replaces the field created in OnRegister, and it
        // is closed at the end.
        reader = new BinaryReader2(ms);
        ms.Write(data, 0, data.Length);
        ms.Position = 0;

        //先split第一条没缓存的包，然后再解析，解析未缓存的包，如果有，则给出carch
        //packagelen
        while ((ms.Length - ms.Position) >= (isReadHead ? packageLen : 5)) {
            // The loop needs 5 bytes for a header, or packageLen bytes once a header has been
            // read. Example: flag true and length 100, but only 60 body bytes arrive. pack gets
            // those 60 bytes, the break leaves isReadHead true, and the next call waits for 100
            // body bytes without reading a header again.
            if (!isReadHead) {
                isCompress = reader.ReadBoolean();
                packageLen = reader.ReadInt32();
            }

            isReadHead = true;
            pack = reader.ReadBytes(packageLen);

            // ReadBytes returns fewer bytes than asked for at the end of the stream, which is how
            // a short body is detected.
            if (packageLen > pack.Length) {
                Util.LogOnScreen("消息包....................." + packageLen + "_" + pack.Length + "_" + isCompress);
                //包不完整，缓存包
                break;
            }

            if (isCompress) {
                //解压数据
                pack = Decompress(pack);
            }

            // Cleared only after a full body, so the next iteration reads a new header.
            isReadHead = false;

            //读取msgpack
            MemoryStream stream = new MemoryStream();
            stream.Write(pack, 0, pack.Length);
            stream.Position = 0;

            //解数据包
            IMessagePackSingleObjectSerializer serializer = MessagePackSerializer.Get(typeof(MessagePackObject));
            MessagePackObject obj = (MessagePackObject)serializer.Unpack(stream);
            string str = obj.ToString();

            MessagePackObjectDictionary paras = obj.AsDictionary();
            // Each decoded object must be a map with an integer "m"; otherwise the exception
            // reaches ReceiveCallback, which raises Protocal.Exception.
            int msg = paras["m"].AsInt32();

            // The reply id minus one is the request key, so a reply with m 10002 clears the
            // request that was sent with c 10001.
            string noBackID = (msg - 1).ToString();
            lock (unBackMsg) {
                unBackMsg.Remove(noBackID);
            }

            stream.Close();
            pack = null;

            //此处需要转一層
            IJsonNode json_value = MyJson.Parse(str);
            // The MessagePack text form is parsed and printed again through MyJson, so listeners
            // receive MyJson's string form.
            str = json_value.ToString();

			NetworkManager.AddEvent(msg, str);

            //socket測試
            TestSocket.SocketBack(str);
        }
        // Bytes left after the loop that are not a partial body, such as a tail shorter than a
        // 5-byte header, are kept in pack for the next read.
        if (pack == null && ms.Position < ms.Length) {
            pack = reader.ReadBytes((int)(ms.Length - ms.Position));
        }
        //接收完包流 清空memory
        ms.Close();
        reader.Close();
    }

    void PrintBytes() {
        // Dumps the whole 8192-byte receive buffer as two uppercase hex digits per byte, 16384
        // characters, however much was actually read.
        string returnStr = string.Empty;
        for (int i = 0; i < byteBuffer.Length; i++) {
            returnStr += byteBuffer[i].ToString("X2");
        }
        Debug.LogError(returnStr);
    }

    private void OnWrite(IAsyncResult r) {
        if (client == null) {
            return;
        }
        try {
            outStream.EndWrite(r);
        }
        catch (System.Exception ex) {
            Debug.Log("OnWrite.............................." + ex.StackTrace);
        }
    }

    private byte[] Decompress(byte[] input) {
        MemoryStream memory = new MemoryStream();
        
        // Reads the gzip stream in 2048-byte chunks until Read returns 0, collecting the
        // decompressed bytes in memory.
        GZipInputStream gzip = new GZipInputStream(new MemoryStream(input));
        int bufferSize = 2048;
        int curReadSize = 0;
        byte[] buffer = new byte[bufferSize];
        while ((curReadSize = gzip.Read(buffer, 0, buffer.Length)) != 0) {
            memory.Write(buffer, 0, curReadSize);
        }

        byte[] resultBytes = memory.ToArray();

        gzip.Close();
        memory.Close();

        gzip = null;
        memory = null;

        return resultBytes;
    }

    /// <summary>
    /// 关闭链接
    /// </summary>
    public void Close() {
        if (client != null) {
            if (client.Connected) {
                client.GetStream().Close();
            }
            client.Close();

            client = null;
        }

        // Parse state is reset so that data from a new connection is read from a header.
        isReadHead = false;
        isCompress = false;
        packageLen = 0;
        pack = null;

        AppConst.loggedIn = false;
        byteBuffer = new byte[MAX_READ];
        Debug.Log(".............................close");
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    public void SendMessage(ByteBuffer buffer) {
    }

    /// <summary>
    /// 传输数据MsgPack
    /// </summary>
    /// <param name="jsonStr"></param>
    public void SendMsgPack(string jsonStr) {
        // Nothing is sent or recorded in unBackMsg until OnConnect has set loggedIn.
        if (!AppConst.loggedIn) {
            return;
        }

        MessagePackObjectDictionary m_context = new MessagePackObjectDictionary();
        IJsonNode json_value = MyJson.Parse(jsonStr);
        IDictionary<string, IJsonNode> dict = json_value.asDict();
        foreach (string str in dict.Keys) {
            var valueNode = dict[str];
            // Each JSON value is stored as its MyJson string form, so numbers and nested objects
            // are packed as strings.
            string value = valueNode.ToString();
            m_context.Add(str, value);
        }
        //判断协议
        if (m_context["c"] != "10229") {
            // Every request except c 10229 is kept until its reply arrives; a repeated c
            // overwrites the earlier entry.
            lock (unBackMsg) {
                unBackMsg[m_context["c"].ToString()] = jsonStr;
            }
        }

        MessagePackObject str_mpo = new MessagePackObject(m_context);
        MemoryStream stream = new MemoryStream();
        MessagePackSerializer<MessagePackObject> messagePackSerializer = SerializationContext.Default.GetSerializer<MessagePackObject>();
        messagePackSerializer.Pack(stream, str_mpo);

        BinaryWriter writer = new BinaryWriter(stream);
        // The packed object is followed by the three bytes \r\r\n and carries no length prefix.
        var sendBytes = System.Text.Encoding.UTF8.GetBytes("\r\r\n");
        writer.Write(sendBytes);
        writer.Flush();

        stream.Close();

        if (client != null && client.Connected) {

            // ToArray still returns the written bytes after the MemoryStream has been closed.
            byte[] payload = stream.ToArray();
            outStream.BeginWrite(payload, 0, payload.Length, new AsyncCallback(OnWrite), null);
        }
    }

    private void GetIPType(string serverIp, out string newServerIp, out AddressFamily IPType) {
        IPType = AddressFamily.InterNetwork;
        newServerIp = serverIp;
        try {
            string ipv6 = NetworkManager.Instance.GetIPv6(serverIp);
            if (!string.IsNullOrEmpty(ipv6)) {
                // NetworkManager's answer is read as "address&&family". Only a family of exactly
                // "ipv6" switches the address and family; any other answer keeps the host as IPv4.
                string[] items = Regex.Split(ipv6, "&&");

                if (items != null && items.Length >= 2) {
                    string addressFamily = items[1];
                    if (addressFamily == "ipv6") {
                        newServerIp = items[0];
                        IPType = AddressFamily.InterNetworkV6;
                    }
                }
            }
        }
        catch (Exception e) {
            Debug.LogErrorFormat("GetIPv6 error: {0}", e.Message);
        }
    }

    /// <summary>
    /// Returns the last address of the requested family from DNS, an empty string if none matched
    /// or the lookup failed, and null for an empty host or when IPv6 is requested but unsupported.
    /// </summary>
    private string GetIPAddress(string hostName, ADDRESSFAM AF) {
        if (AF == ADDRESSFAM.IPv6 && !Socket.OSSupportsIPv6) {
            return null;
        }

        if (string.IsNullOrEmpty(hostName)) {
            return null;
        }

        IPHostEntry Host;
        string IP = string.Empty;
        try {
            Host = Dns.GetHostEntry(hostName);
            foreach (IPAddress addr in Host.AddressList) {
                if (AF == ADDRESSFAM.IPv4) {
                    if (addr.AddressFamily == AddressFamily.InterNetwork) {
                        IP = addr.ToString();
                    }
                }
                else if (AF == ADDRESSFAM.IPv6) {
                    if (addr.AddressFamily == AddressFamily.InterNetworkV6) {
                        IP = addr.ToString();
                    }
                }
            }
        }
        catch (Exception e) {
            Debug.LogErrorFormat("GetIPAddress error: {0}", e.Message);
        }

        return IP;
    }

    private bool IsIPAddress(string data) {
        // Matches four dot-separated groups of one to three digits anywhere in the text, so groups
        // above 255 also match.
        Match match = Regex.Match(data, @"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b");
        return match.Success;
    }
}
