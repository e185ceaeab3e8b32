/// <summary>
/// Plain camera state: a position, a second float pair and an inversion value.
/// </summary>
public class Camera
{
    public float x;
    public float y;
    public int inversion;
    public float x2;
    public float y2;
}
