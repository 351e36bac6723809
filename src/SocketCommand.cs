/*
 * Command that unpacks a KeyValuePair<int, string> message body and passes its key and value to
 * CallMethod("Network", "OnSocket"); null bodies are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaFramework;

public class SocketCommand : ControllerCommand
{
    public SocketCommand(){}

    public override void Execute(IMessage message)
    {
        object obj = message.Body;
        if (obj == null) return;
        Util.CallMethod("Network", "OnSocket", new object[] { ((KeyValuePair<int, string>)obj).Key, ((KeyValuePair<int, string>)obj).Value });
    }
}
