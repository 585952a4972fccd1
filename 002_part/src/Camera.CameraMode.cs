/// <summary>
/// The camera's modes, as Camera.cs switches on them.
/// </summary>
public sealed partial class Camera
{
    public enum CameraMode
    {
        Free,
        Orbit,
        FirstPerson,
        Fly
    }
}
