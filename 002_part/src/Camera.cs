/*
 * Holds a camera as an orientation quaternion plus a position in one of four modes. View, the
 * right/up/viewZ axes and pitch are all derived from that pair, while SetRect builds Projection
 * separately. Rotation input enters through ScaleBy, is applied by a per-mode rotate method, and
 * then UpdateView rebuilds the view matrix. SetCorners works the other way: it builds a look-at
 * matrix and derives orientation from it. ApplyMode snapshots position, orientation and pitch on
 * entering Orbit and restores them on leaving.
 */
using System;
using Microsoft.Xna.Framework;

public sealed partial class Camera : IMotionSink {

	private static Vector3 axisX = new Vector3(1f, 0f, 0f);
	private static Vector3 axisY = new Vector3(0f, 1f, 0f);
	private static Vector3 axisZ = new Vector3(0f, 0f, 1f);

	private Camera.CameraMode mode;
	private bool tracking;
	private float fieldOfView;
	private float aspectRatio;
	private float nearPlane;
	private float farPlane;
	private float pitch;
	private float smoothing;
	private float moveSpeed;
	private float distance;
	private float savedHeight;
	private Vector3 position;
	private Vector3 target;
	private Vector3 orbitUp;
	private Vector3 right;
	private Vector3 up;
	/// <summary>
	/// Third column of the view rotation, pointing from the look target back to the eye; SetCorners
	/// and UpdateView keep viewDirection as its negation.
	/// </summary>
	private Vector3 viewZ;
	private Vector3 viewDirection;
	private Quaternion orientation;
	private Matrix view;
	private Matrix projection;
	private Quaternion savedOrientation;
	private Vector3 savedPosition;
	private float savedPitch;

	/// <summary>
	/// projection and aspectRatio keep their default zero values here, so SetRect must run before
	/// Projection or ViewProjection gives a usable matrix.
	/// </summary>
	public Camera() {
		mode = Camera.CameraMode.Free;
		tracking = true;
		fieldOfView = 90f;
		nearPlane = 0.1f;
		farPlane = 2000f;
		pitch = 0f;
		smoothing = 1.1f;
		moveSpeed = 1000f;
		distance = 250.825f;
		savedHeight = 0f;
		position = Vector3.Zero;
		target = Vector3.Zero;
		orbitUp = Vector3.UnitY;
		right = Vector3.UnitX;
		up = Vector3.UnitY;
		viewZ = Vector3.UnitZ;
		viewDirection = -Vector3.UnitZ;
		orientation = Quaternion.Identity;
		view = Matrix.Identity;
		savedPosition = position;
		savedOrientation = orientation;
		savedPitch = 0f;
	}

	public void Move(Vector3 lookTarget) {
		SetCorners(position, lookTarget, up);
	}

	/// <summary>
	/// Builds a right-handed look-at matrix by hand: the columns hold right, up and viewZ, and the
	/// last row holds the eye in view space. eye must differ from lookTarget, and upVector must not
	/// lie along the view line.
	/// </summary>
	public void SetCorners(Vector3 eye, Vector3 lookTarget, Vector3 upVector) {
		position = eye;
		target = lookTarget;
		viewZ = eye - lookTarget;
		viewZ.Normalize();
		viewDirection.X = -this.viewZ.X;
		viewDirection.Y = -this.viewZ.Y;
		viewDirection.Z = -this.viewZ.Z;
		// up is recomputed as viewZ × right, so the basis is orthonormal even when upVector is not
		// perpendicular to the view line.
		Vector3.Cross(ref upVector, ref viewZ, out right);
		right.Normalize();
		Vector3.Cross(ref viewZ, ref right, out up);
		up.Normalize();
		right.Normalize();
		view.M11 = this.right.X;
		view.M21 = this.right.Y;
		view.M31 = this.right.Z;
		Vector3.Dot(ref right, ref eye, out view.M41);
		this.view.M41 = -this.view.M41;
		view.M12 = this.up.X;
		view.M22 = this.up.Y;
		view.M32 = this.up.Z;
		Vector3.Dot(ref up, ref eye, out view.M42);
		this.view.M42 = -this.view.M42;
		view.M13 = this.viewZ.X;
		view.M23 = this.viewZ.Y;
		view.M33 = this.viewZ.Z;
		Vector3.Dot(ref viewZ, ref eye, out view.M43);
		this.view.M43 = -this.view.M43;
		view.M14 = 0f;
		view.M24 = 0f;
		view.M34 = 0f;
		view.M44 = 1f;
		// M23 is viewZ.Y, so pitch is the elevation of the backward vector: an eye directly above
		// the target gives viewZ (0, 1, 0) and pitch 90.
		pitch = MathHelper.ToDegrees((float)Math.Asin((double)view.M23));
		Quaternion.CreateFromRotationMatrix(ref view, out orientation);
	}

	/// <summary>
	/// X and Z are tripled and Y is not. Z moves along the view direction, kept level in
	/// FirstPerson, so forward motion follows the heading.
	/// </summary>
	public void MoveBy(float deltaX, float deltaY, float deltaZ) {
		deltaX *= 3f;
		deltaZ *= 3f;
		if (mode == Camera.CameraMode.Orbit) {
			return;
		}
		// Example: right (1, 0, 0) gives Y × right = (0, 0, -1), so in FirstPerson a positive
		// deltaZ moves toward -Z with no vertical drift, whereas viewDirection can climb or sink.
		Vector3 v = mode == Camera.CameraMode.FirstPerson ? Vector3.Normalize(Vector3.Cross(axisY, right)) : viewDirection;

		position += right * deltaX;
		position += axisY * deltaY;
		position += v * deltaZ;
		Scale(position);
	}

	public void SetRange(Vector3 direction, Vector3 amount) {
		if (mode == Camera.CameraMode.Orbit) {
			return;
		}
		position.X += direction.X * amount.X;
		position.Y += direction.Y * amount.Y;
		position.Z += direction.Z * amount.Z;
		UpdateView();
	}

	/// <summary>
	/// fov is vertical and in degrees. fovAngle is the horizontal angle, so the steps reduce to
	/// xScale = focalLength / aspect and yScale = focalLength: fov 90 and aspect 2 give 0.5 and 1.
	/// </summary>
	public void SetRect(float fov, float aspect, float near, float far) {
		fieldOfView = fov;
		aspectRatio = aspect;
		nearPlane = near;
		farPlane = far;
		float inverseAspect = 1f / aspect;
		float focalLength = 1f / (float)Math.Tan((double)(MathHelper.ToRadians(fov) / 2f));
		float fovAngle = 2f * (float)Math.Atan((double)(aspect / focalLength));
		float xScale = 1f / (float)Math.Tan((double)(0.5f * fovAngle));
		float yScale = xScale / inverseAspect;
		this.projection.M11 = xScale;
		this.projection.M12 = 0f;
		this.projection.M13 = 0f;
		this.projection.M14 = 0f;
		this.projection.M21 = 0f;
		this.projection.M22 = yScale;
		this.projection.M23 = 0f;
		this.projection.M24 = 0f;
		this.projection.M31 = 0f;
		this.projection.M32 = 0f;
		this.projection.M33 = (far + near) / (near - far);
		this.projection.M34 = -1f;
		this.projection.M41 = 0f;
		this.projection.M42 = 0f;
		this.projection.M43 = 2f * far * near / (near - far);
		this.projection.M44 = 0f;
	}

	/// <summary>
	/// Deltas are in degrees; all three are negated before the mode-specific rotation, and then
	/// UpdateView applies the new orientation.
	/// </summary>
	public void ScaleBy(float yaw, float pitchDelta, float roll) {
		yaw = -yaw;
		pitchDelta = -pitchDelta;
		roll = -roll;
		switch (mode) {
		case Camera.CameraMode.FirstPerson:
		case Camera.CameraMode.Fly:
			RotateFirstPerson(yaw, pitchDelta);
			break;
		case Camera.CameraMode.Free:
			RotateFree(yaw, pitchDelta, roll);
			break;
		case Camera.CameraMode.Orbit:
			RotateOrbit(yaw, pitchDelta, roll);
			break;
		}
		UpdateView();
	}

	/// <summary>
	/// Outside Orbit this re-aims one unit ahead along the current forward with world Y as up,
	/// which drops any roll from the orientation.
	/// </summary>
	public void UpdateLookAt() {
		if (mode == Camera.CameraMode.Orbit) {
			SetCorners(position, target, orbitUp);
			return;
		}
		SetCorners(position, position + Backward, axisY);
	}


	/// <summary>
	/// In Orbit, amount is a relative dolly clamped to [min, max]: an eye 300 from target with
	/// amount -100 ends 200 away when 200 is in range. Otherwise amount becomes the new field of
	/// view in degrees, clamped the same way.
	/// </summary>
	public void Offset(float amount, float min, float max) {
		if (mode == Camera.CameraMode.Orbit) {
			Vector3 offset = position - target;
			distance = offset.Length();
			offset.Normalize();
			distance += amount;
			distance = (float)Math.Min(Math.Max((double)distance, (double)min), (double)max);
			offset *= distance;
			position = offset + target;
			UpdateView();
			return;
		}
		amount = (float)Math.Min(Math.Max((double)amount, (double)min), (double)max);
		SetRect(amount, aspectRatio, nearPlane, farPlane);
	}

	private void ApplyMode(Camera.CameraMode newMode) {
		Camera.CameraMode previous = mode;
		if (previous == newMode) {
			return;
		}
		mode = newMode;
		switch (newMode) {
		case Camera.CameraMode.FirstPerson:
			switch (previous) {
			case Camera.CameraMode.Fly:
			case Camera.CameraMode.Free:
				// Y comes from savedHeight, which stays 0 until a FirstPerson-to-Orbit switch
				// records it.
				position.Y = savedHeight;
				UpdateView();
				break;
			case Camera.CameraMode.Orbit:
				// From Orbit, only X and Z come from the snapshot; height is taken from
				// savedHeight instead of savedPosition.Y.
				position.X = savedPosition.X;
				position.Z = savedPosition.Z;
				position.Y = savedHeight;
				orientation = savedOrientation;
				pitch = savedPitch;
				UpdateView();
				break;
			}
			UpdateLookAt();
			break;
		case Camera.CameraMode.Fly:
			switch (previous) {
			case Camera.CameraMode.Free:
				UpdateView();
				break;
			case Camera.CameraMode.Orbit:
				position = savedPosition;
				orientation = savedOrientation;
				pitch = savedPitch;
				UpdateView();
				break;
			}
			UpdateLookAt();
			break;
		case Camera.CameraMode.Free:
			if (previous == Camera.CameraMode.Orbit) {
				position = savedPosition;
				orientation = savedOrientation;
				pitch = savedPitch;
				UpdateView();
			} else {
				savedPosition = position;
				UpdateView();
			}
			break;
		case Camera.CameraMode.Orbit:
			if (previous == Camera.CameraMode.FirstPerson) {
				savedHeight = position.Y;
			}
			savedPosition = position;
			savedOrientation = orientation;
			savedPitch = pitch;
			orbitUp = up;
			// The eye moves distance units backward along viewZ and looks at the old position,
			// which SetCorners stores as target: position (0, 0, 0), viewZ (0, 0, 1) and distance
			// 250.825 put the eye at (0, 0, 250.825).
			Vector3 eye = position + viewZ * distance;
			SetCorners(eye, position, orbitUp);
			break;
		}
	}

	private void ApplyOrientation(Quaternion q) {
		Matrix matrix = Matrix.CreateFromQuaternion(q);
		float rad = (float)Math.Asin((double)matrix.M23);
		pitch = MathHelper.ToDegrees(rad);
		orientation = q;
		if (mode == Camera.CameraMode.FirstPerson || mode == Camera.CameraMode.Fly) {
			SetCorners(position, position + Vector3.Negate(viewZ), axisY);
		}
		UpdateView();
	}

	/// <summary>
	/// Pitch is held in [-90, 90] by shrinking the delta to the room left: pitch 80 plus 20 would
	/// reach 100, so the delta becomes 10. Yaw turns about world Y and pitch about axisX,
	/// concatenated on opposite sides of orientation.
	/// </summary>
	private void RotateFirstPerson(float yawDelta, float pitchDelta) {
		pitch += pitchDelta;
		if (pitch > 90f) {
			pitchDelta = 90f - (pitch - pitchDelta);
			pitch = 90f;
		}
		if (pitch < -90f) {
			pitchDelta = -90f - (pitch - pitchDelta);
			pitch = -90f;
		}
		float yawRadians = MathHelper.ToRadians(yawDelta);
		float pitchRadians = MathHelper.ToRadians(pitchDelta);
		Quaternion q = Quaternion.Identity;
		if (yawRadians != 0f) {
			Quaternion.CreateFromAxisAngle(ref axisY, yawRadians, out q);
			Quaternion.Concatenate(ref q, ref orientation, out orientation);
		}
		if (pitchRadians != 0f) {
			Quaternion.CreateFromAxisAngle(ref axisX, pitchRadians, out q);
			Quaternion.Concatenate(ref orientation, ref q, out orientation);
		}
	}

	/// <summary>
	/// pitch is bookkeeping only, wrapped once per call past ±360: 355 + 10 becomes 5.
	/// </summary>
	private void RotateFree(float yawDelta, float pitchDelta, float rollDelta) {
		pitch += pitchDelta;
		if (pitch > 360f) {
			pitch -= 360f;
		} else if (pitch < -360f) {
			pitch += 360f;
		}
		float yaw = MathHelper.ToRadians(yawDelta);
		float pitchRadians = MathHelper.ToRadians(pitchDelta);
		float roll = MathHelper.ToRadians(rollDelta);
		Quaternion q = Quaternion.CreateFromYawPitchRoll(yaw, pitchRadians, roll);
		Quaternion.Concatenate(ref orientation, ref q, out orientation);
	}

	/// <summary>
	/// With tracking on, yaw turns about orbitUp and pitch about axisX with roll ignored, so
	/// orbiting keeps the up captured on entering Orbit. With tracking off, it rotates like
	/// RotateFree but leaves pitch untouched.
	/// </summary>
	private void RotateOrbit(float yawDelta, float pitchDelta, float rollDelta) {
		float yawRadians = MathHelper.ToRadians(yawDelta);
		float pitchRadians = MathHelper.ToRadians(pitchDelta);
		if (tracking) {
			Quaternion q = Quaternion.Identity;
			if (yawRadians != 0f) {
				Quaternion.CreateFromAxisAngle(ref orbitUp, yawRadians, out q);
				Quaternion.Concatenate(ref q, ref orientation, out orientation);
			}
			if (pitchRadians != 0f) {
				Quaternion.CreateFromAxisAngle(ref axisX, pitchRadians, out q);
				Quaternion.Concatenate(ref orientation, ref q, out orientation);
			}
		} else {
			float rollRadians = MathHelper.ToRadians(rollDelta);
			Quaternion quaternion = Quaternion.CreateFromYawPitchRoll(yawRadians, pitchRadians, rollRadians);
			Quaternion.Concatenate(ref orientation, ref quaternion, out orientation);
		}
	}

	/// <summary>
	/// Reads right, up and viewZ back from the rotation columns; any change to orientation or
	/// position needs this call before View reflects it.
	/// </summary>
	private void UpdateView() {
		Matrix.CreateFromQuaternion(ref orientation, out view);
		right.X = view.M11;
		right.Y = view.M21;
		right.Z = view.M31;
		up.X = view.M12;
		up.Y = view.M22;
		up.Z = view.M32;
		viewZ.X = view.M13;
		viewZ.Y = view.M23;
		viewZ.Z = view.M33;
		if (mode == Camera.CameraMode.Orbit) {
			// Orbit keeps the eye on a sphere of radius distance around target, so rotating moves
			// the eye rather than turning it in place.
			position = target + this.viewZ * distance;
		}
		view.M41 = -Vector3.Dot(right, position);
		view.M42 = -Vector3.Dot(up, position);
		view.M43 = -Vector3.Dot(viewZ, position);
		viewDirection.X = -viewZ.X;
		viewDirection.Y = -viewZ.Y;
		viewDirection.Z = -viewZ.Z;
	}

	public Camera.CameraMode GetMode() {
		return mode;
	}

	public void SetMode(Camera.CameraMode newMode) {
		ApplyMode(newMode);
	}

	public float GetMoveSpeed() {
		return moveSpeed;
	}

	public void SetMoveSpeed(float speed) {
		moveSpeed = speed;
	}

	public float GetSmoothing() {
		return smoothing;
	}

	public void SetSmoothing(float value) {
		smoothing = value;
	}

	public float GetDistance() {
		return distance;
	}

	public void SetDistance(float value) {
		distance = value;
	}

	public Vector3 GetTarget() {
		return target;
	}

	public void SetTarget(Vector3 value) {
		target = value;
	}

	public Quaternion Orientation {
		get { return orientation; }
	}

	public void Rotate(Quaternion q) {
		ApplyOrientation(q);
	}

	public Vector3 Position {
		get { return position; }
	}

	public void Scale(Vector3 value) {
		position = value;
		UpdateView();
	}

	public bool IsTracking() {
		return tracking;
	}

	public void SetTracking(bool value) {
		tracking = value;
		if (tracking) {
			UpdateLookAt();
		}
	}

	public Matrix Projection {
		get { return this.projection; }
	}

	public Vector3 Backward {
		get { return viewDirection; }
	}

	public Matrix View {
		get { return view; }
	}

	public Matrix ViewProjection {
		get { return this.view * this.projection; }
	}

	public Vector3 Right {
		get { return right; }
	}

	public Vector3 GetPosition() {
		return up;
	}

	public Vector3 GetScale() {
		return viewZ;
	}
}
