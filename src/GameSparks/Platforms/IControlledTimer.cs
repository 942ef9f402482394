/*
 * A GameSparks timer whose progress is driven by external Update calls with tick counts.
 */
namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
