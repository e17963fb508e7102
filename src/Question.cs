/// <summary>
/// Plain data with public sn, title and answer fields.
/// </summary>
public class Question
{
    public int sn;
    public string title;
    public string answer;
}
