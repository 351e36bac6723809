using System;

namespace LuaFramework {
    /// <summary>
    /// 消息广播类型
    /// 协议
    /// </summary>
    public class Protocal {

        /// <summary>
        /// 连接服务器
        /// </summary>
        public const int Connect = 101;            
        /// <summary>
        /// 异常掉线
        /// </summary>
        public const int Exception = 102;            
        /// <summary>
        /// 连接意外中断
        /// </summary>
        public const int Disconnect = 103;           
    }
}  
