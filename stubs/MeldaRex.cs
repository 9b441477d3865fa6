// Stand-in for the MeldaRex timer library: only the type that Enemy.OnClearDeBuff takes.
namespace MeldaRex
{
    public class Timer
    {
    }
}
