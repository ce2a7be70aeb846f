namespace TelsaVio
{
    /// <summary>
    /// One instance of T, made on first use.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        static T singleton;

        public static T Singleton
        {
            get { return singleton ??= new T(); }
        }
    }
}
