// Stand-in for the SgMotion skinned-animation library, which no registry serves: a small working
// animation controller. The clip's time advances by Speed and loops or finishes; a cross-fade blends
// from the pose of the old clip to the new one over the given time; bone poses come from the clip's
// keyframes, or from the skeleton's bind pose for bones the clip does not animate.
using System;
using Microsoft.Xna.Framework;

namespace SgMotion.Controllers
{
    // Translation and scale: Linear, Cubic (eased between keyframes) or CatmullRom (a spline through
    // the neighbouring keyframes). Orientation: Linear, or Spherical and Quaternion (both slerp).
    public enum InterpolationMode
    {
        Linear,
        Cubic,
        CatmullRom,
        Spherical,
        Quaternion,
    }

    public class AnimationController
    {
        private readonly SkinnedModelBoneCollection skeleton;
        private readonly Matrix[] local;
        private readonly Matrix[] absolute;
        private readonly Matrix[] skinned;

        private AnimationClip clip;
        private TimeSpan time;
        private AnimationClip fadeClip;
        private TimeSpan fadeClipTime;
        private TimeSpan fadeTime;
        private TimeSpan fadeDuration;

        public float Speed = 1f;
        public bool LoopEnabled = true;
        public bool HasFinished;
        public InterpolationMode TranslationInterpolation = InterpolationMode.Linear;
        public InterpolationMode OrientationInterpolation = InterpolationMode.Linear;
        public InterpolationMode ScaleInterpolation = InterpolationMode.Linear;

        public AnimationController(SkinnedModelBoneCollection skeletonBones)
        {
            skeleton = skeletonBones;
            local = new Matrix[skeleton.Count];
            absolute = new Matrix[skeleton.Count];
            skinned = new Matrix[skeleton.Count];
            Pose(Matrix.Identity);
        }

        // Bone transforms for skinning: from the bind pose to the animated pose, per bone.
        public Matrix[] SkinnedBoneTransforms
        {
            get { return skinned; }
        }

        public void StartClip(AnimationClip animationClip)
        {
            clip = animationClip;
            time = TimeSpan.Zero;
            HasFinished = false;
            fadeClip = null;
        }

        public void CrossFade(AnimationClip animationClip, TimeSpan fadeTime)
        {
            fadeClip = clip;
            fadeClipTime = time;
            this.fadeTime = TimeSpan.Zero;
            fadeDuration = fadeTime;
            clip = animationClip;
            time = TimeSpan.Zero;
            HasFinished = false;
        }

        public void Update(TimeSpan elapsedTime, Matrix parent)
        {
            TimeSpan step = TimeSpan.FromTicks((long)(elapsedTime.Ticks * Speed));
            if (clip != null)
                time = Advance(clip, time + step, true);
            if (fadeClip != null)
            {
                fadeClipTime = Advance(fadeClip, fadeClipTime + step, false);
                fadeTime += elapsedTime;
                if (fadeTime >= fadeDuration)
                    fadeClip = null;
            }
            Pose(parent);
        }

        // The bone's transform in the space the controller was last updated in; identity for a bone
        // the skeleton does not have.
        public Matrix GetBoneAbsoluteTransform(string boneName)
        {
            for (int i = 0; i < skeleton.Count; i++)
                if (skeleton[i].Name == boneName)
                    return absolute[i];
            return Matrix.Identity;
        }

        // Past the clip's end the time loops, or stops at the end and the clip has finished.
        private TimeSpan Advance(AnimationClip animationClip, TimeSpan t, bool current)
        {
            if (t < animationClip.Duration)
                return t;
            if (LoopEnabled)
                return animationClip.Duration > TimeSpan.Zero ? TimeSpan.FromTicks(t.Ticks % animationClip.Duration.Ticks) : TimeSpan.Zero;
            if (current)
                HasFinished = true;
            return animationClip.Duration;
        }

        private void Pose(Matrix parent)
        {
            float weight = fadeClip != null && fadeDuration > TimeSpan.Zero ? (float)(fadeTime.TotalSeconds / fadeDuration.TotalSeconds) : 1f;
            for (int i = 0; i < skeleton.Count; i++)
            {
                SkinnedModelBone bone = skeleton[i];
                Vector3 translation, scale;
                Quaternion orientation;
                Sample(clip, time, bone, out translation, out orientation, out scale);
                if (weight < 1f)
                {
                    Vector3 fromTranslation, fromScale;
                    Quaternion fromOrientation;
                    Sample(fadeClip, fadeClipTime, bone, out fromTranslation, out fromOrientation, out fromScale);
                    translation = Vector3.Lerp(fromTranslation, translation, weight);
                    orientation = Quaternion.Slerp(fromOrientation, orientation, weight);
                    scale = Vector3.Lerp(fromScale, scale, weight);
                }
                local[i] = Matrix.CreateScale(scale) * Matrix.CreateFromQuaternion(orientation) * Matrix.CreateTranslation(translation);
                absolute[i] = local[i] * (bone.ParentIndex < 0 ? parent : absolute[bone.ParentIndex]);
                skinned[i] = bone.InverseBindPoseTransform * absolute[i];
            }
        }

        // The bone's pose at time t of the clip, between the keyframes on either side of t.
        private void Sample(AnimationClip animationClip, TimeSpan t, SkinnedModelBone bone, out Vector3 translation, out Quaternion orientation, out Vector3 scale)
        {
            Keyframe[] keys;
            if (animationClip == null || !animationClip.Channels.TryGetValue(bone.Name, out keys) || keys.Length == 0)
            {
                translation = bone.Translation;
                orientation = bone.Orientation;
                scale = bone.Scale;
                return;
            }
            int next = 0;
            while (next < keys.Length && keys[next].Time <= t)
                next++;
            int k1 = Math.Min(next, keys.Length - 1);
            int k0 = Math.Max(next - 1, 0);
            Keyframe a = keys[k0], b = keys[k1];
            float amount = b.Time > a.Time ? (float)((t - a.Time).TotalSeconds / (b.Time - a.Time).TotalSeconds) : 0f;
            Keyframe before = keys[Math.Max(k0 - 1, 0)], after = keys[Math.Min(k1 + 1, keys.Length - 1)];
            translation = Blend(TranslationInterpolation, before.Translation, a.Translation, b.Translation, after.Translation, amount);
            scale = Blend(ScaleInterpolation, before.Scale, a.Scale, b.Scale, after.Scale, amount);
            orientation = OrientationInterpolation == InterpolationMode.Linear
                ? Quaternion.Lerp(a.Orientation, b.Orientation, amount)
                : Quaternion.Slerp(a.Orientation, b.Orientation, amount);
        }

        private static Vector3 Blend(InterpolationMode mode, Vector3 before, Vector3 a, Vector3 b, Vector3 after, float amount)
        {
            if (mode == InterpolationMode.Cubic)
                return Vector3.SmoothStep(a, b, amount);
            if (mode == InterpolationMode.CatmullRom)
                return Vector3.CatmullRom(before, a, b, after, amount);
            return Vector3.Lerp(a, b, amount);
        }
    }
}
