using UnityEngine;

public partial class BubbleEmitter
{
    /// <summary>
    /// Picks a random quadrant (1 to 4) that holds fewer than quadrantMaxCount bubbles, counts the
    /// bubble in it, and gives a random point at y 0 within startRangeRadius inside it. Quadrant 1
    /// is +x +z, and the others follow counter-clockwise.
    /// </summary>
    private void GetStartPos(out Vector3 pos, out int quadrant)
    {
        do
        {
            quadrant = Random.Range(1, 5);
        }
        while (quadrantFlags[quadrant - 1] >= quadrantMaxCount);
        quadrantFlags[quadrant - 1]++;

        float angle = Random.Range((quadrant - 1) * 90f, quadrant * 90f) * Mathf.Deg2Rad;
        float radius = Random.Range(0f, startRangeRadius);
        pos = new Vector3(Mathf.Cos(angle) * radius, 0, Mathf.Sin(angle) * radius);
    }
}
