// Game server stand-in (the real game server is not available here): a refused request.
using System;

namespace GameServer
{
    /// <summary>
    /// Thrown by a handler to answer ResponseObject{status=false, error{code,message}}.
    /// </summary>
    public class GameError : Exception
    {
        public GameError(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }
}
