/// <summary>
/// A label whose text is set by assigning a string ID, which is looked up in LanguageSystem.
/// </summary>
public class StringIDLabel : UILabel
{
    private string m_stringID;

    public string stringID
    {
        get => m_stringID;
        set
        {
            m_stringID = value;
            text = LanguageSystem.Instance.IDTable.GetUIString(value);
        }
    }
}
