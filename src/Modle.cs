/// <summary>
/// The course mode: questions answered by showing cards, or free interaction between cards.
/// </summary>
public enum Modle
{
    questions,
    modelInteraction
}
