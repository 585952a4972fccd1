/*
 * Declares a contract through which callers set or adjust an object's position, corners, range,
 * rectangle, rotation and scale, and read back its current position and scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public interface IMotionSink
{
    void Move(Vector3 position);

    void SetCorners(Vector3 first, Vector3 second, Vector3 third);

    void MoveBy(float x, float y, float z);

    void SetRange(Vector3 min, Vector3 max);

    void SetRect(float x, float y, float width, float height);

    void ScaleBy(float x, float y, float z);

    void Offset(float x, float y, float z);

    void Rotate(Quaternion rotation);

    void Scale(Vector3 scale);

    Vector3 GetPosition();

    Vector3 GetScale();
}
