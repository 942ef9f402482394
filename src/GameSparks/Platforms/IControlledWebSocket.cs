/*
 * A GameSparks web socket whose open, close, error and message events callers can trigger, plus a
 * polled Update and an id.
 */
namespace GameSparks.Platforms
{
    public interface IControlledWebSocket : IGameSparksWebSocket
    {
        void TriggerOnClose();

        void TriggerOnOpen();

        void TriggerOnError(string message);

        void TriggerOnMessage(string message);

        bool Update();

        int SocketId { get; }
    }
}
