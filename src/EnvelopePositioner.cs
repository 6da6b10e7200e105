/// <summary>
/// Returns twelve local positions laid out in up to three rows, each row starting at its
/// transform's x and y and stepping by horizontalOffset along x; row1Amount 3, offset 100 and a row
/// at (-100, 50) give (-100, 50), (0, 50), (100, 50). Unused slots stay at zero, and amounts
/// totalling more than twelve throw IndexOutOfRangeException.
/// </summary>
public class EnvelopePositioner : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform row1Transform;
    public UnityEngine.Transform row2Transform;
    public UnityEngine.Transform row3Transform;
    public int row1Amount;
    public int row2Amount;
    public int row3Amount;
    public float horizontalOffset;

    public UnityEngine.Vector3[] GetPositions()
    {
        UnityEngine.Vector3[] returnArray = new UnityEngine.Vector3[12];
        int count = 0;
        for (int i = 0; i < row1Amount; i++)
        {
            returnArray[count++] = new UnityEngine.Vector3(row1Transform.localPosition.x + i * horizontalOffset, row1Transform.localPosition.y, 0);
        }
        for (int i = 0; i < row2Amount; i++)
        {
            returnArray[count++] = new UnityEngine.Vector3(row2Transform.localPosition.x + i * horizontalOffset, row2Transform.localPosition.y, 0);
        }
        for (int i = 0; i < row3Amount; i++)
        {
            returnArray[count++] = new UnityEngine.Vector3(row3Transform.localPosition.x + i * horizontalOffset, row3Transform.localPosition.y, 0);
        }
        return returnArray;
    }
}
