/// <summary>
/// Creates T on first access and returns that same instance afterwards.
/// </summary>
public static class Singleton<T> where T : class, new()
{
    private static T m_instance;

    public static T Instance => m_instance ??= new T();
}
