/// <summary>
/// Plain data naming one main card and two additional cards.
/// </summary>
public class ModelInteraction
{
    public string mainCardName;
    public string additCardName_01;
    public string additCardName_02;
}
