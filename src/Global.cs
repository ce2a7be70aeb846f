/// <summary>
/// The game's managers. Its constructor must not reach TSingleton&lt;Global&gt;.Singleton, which is
/// not set until it returns.
/// </summary>
public class Global
{
    public ConfigManager m_ConfigManager = new ConfigManager();
    public SaveManager m_SaveManager;
    public LangManager m_LangManager = new LangManager();
    public SocialAndStats m_SocialAndStats = new SocialAndStats();
    public GameManager m_GameManager = new GameManager();
    public AdManager adManager = new AdManager();

    public Global()
    {
        m_SaveManager = new SaveManager(m_ConfigManager);
    }
}
