/// <summary>
/// One animal of the library: Name matches the card object's name; TitleName and Desc are filled
/// from the language data.
/// </summary>
[System.Serializable]
public class AnimData
{
    public string Name;
    public string TitleName;
    public string Desc;
}
