// Stands in for NLog for Unity's Log (NLog): the logger that the game's classes hold, got by type with Log.Logger<T>().
namespace NLog
{
    public class Log : Logger
    {
        internal Log(string name) : base(name)
        {
        }

        /// <summary>The logger named after T (its type name); the same instance on every call.</summary>
        public static Log Logger<T>() => LoggerFactory.GetLogger(typeof(T).Name);
    }
}
