/*
 * Creates T with its parameterless constructor on first access and then returns that same
 * instance; touch_instance only forces this creation.
 */
namespace valretra
{
    /// <summary>
    /// アプリケーションシングルトンのシンプルな実装
    /// </summary>
    public abstract class FkSingleton<T>
        where T : new()
    {
        private static T m_instance;

        protected FkSingleton()
        {
        }

        public static T instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new T();
                return m_instance;
            }
        }
        public static T touch_instance()
        {
            return instance;
        }
    }
}
