// Stand-in for QPServiceAPI.SocketAPI, the game server's socket client (the game server cannot be had):
// only the methods the pages call. It opens no connection and answers each call as the game server's success.
using System;

namespace QPServiceAPI
{
    public class SocketAPI
    {
        private readonly string ip;
        private readonly int port;

        public SocketAPI(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }

        /// <summary>通知游戏服务器：用户上下分</summary>
        public bool SocketUserUpDownScore(string account, string password, int userId, long score, string key, int clientType)
        {
            return true;
        }

        /// <summary>通知游戏服务器：用户游戏控制</summary>
        public bool SocketGameControl(string account, string password, int userId, long controlValue, string key, int kindId, int serverId, int clientType)
        {
            return true;
        }

        /// <summary>通知游戏服务器：房间等级控制</summary>
        public bool SocketGameRoomLevelControl(int roomId, int gameLevel, string key)
        {
            return true;
        }

        /// <summary>通知游戏服务器：房间控制值</summary>
        public bool SocketGameRoomControl(int roomId, long controlValue, string key)
        {
            return true;
        }

        /// <summary>通知游戏服务器：冻结用户</summary>
        public bool SocketFreezeProxyUser(string account, string password, int userId, string key, int clientType)
        {
            return true;
        }

        /// <summary>通知游戏服务器：发送跑马灯</summary>
        public bool SockeSendMarquee(int serverId, short marqueeType, DateTime startTime, short sendCount, short interval, string content, string key)
        {
            return true;
        }
    }
}
