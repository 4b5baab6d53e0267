/// <summary>
/// One global user record of nickname, sex and level, filled by Main and the tests.
/// </summary>
public class UserData
{
    public static readonly UserData Instance = new UserData();

    public UserInfo Info = new UserInfo();

    public class UserInfo
    {
        // 0 is male.
        public int Sex;
        public string NickName;
        public int Level;
    }
}
