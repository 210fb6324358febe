/// <summary>
/// A collision noted in a frame. Only named by RunnerPlayer's unused frameCollide list.
/// </summary>
public class Collide
{
}
