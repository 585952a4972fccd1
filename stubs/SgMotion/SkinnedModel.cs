// Stand-in for the SgMotion skinned-animation library, which no registry serves: a skinned model is
// a MonoGame model with a skeleton and named animation clips of keyframes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SgMotion
{
    public class SkinnedModel
    {
        public Model Model;
        public SkinnedModelBoneCollection SkeletonBones;
        public AnimationClipDictionary AnimationClips;
    }

    // A skeleton bone: its place in the hierarchy and its bind pose, relative to its parent.
    public class SkinnedModelBone
    {
        public string Name;
        internal int ParentIndex;
        internal Vector3 Translation;
        internal Quaternion Orientation;
        internal Vector3 Scale;
        internal Matrix InverseBindPoseTransform;

        internal SkinnedModelBone(string name, int parentIndex, Vector3 translation, Quaternion orientation, Vector3 scale, Matrix inverseBindPoseTransform)
        {
            Name = name;
            ParentIndex = parentIndex;
            Translation = translation;
            Orientation = orientation;
            Scale = scale;
            InverseBindPoseTransform = inverseBindPoseTransform;
        }
    }

    // Bones in hierarchy order: a parent comes before its children.
    public class SkinnedModelBoneCollection : ReadOnlyCollection<SkinnedModelBone>
    {
        internal SkinnedModelBoneCollection(IList<SkinnedModelBone> bones) : base(bones)
        {
        }
    }

    internal class Keyframe
    {
        internal TimeSpan Time;
        internal Vector3 Translation;
        internal Quaternion Orientation;
        internal Vector3 Scale;
    }

    // A named clip: for each animated bone, its keyframes in time order.
    public class AnimationClip
    {
        internal readonly TimeSpan Duration;
        internal readonly Dictionary<string, Keyframe[]> Channels;

        internal AnimationClip(TimeSpan duration, Dictionary<string, Keyframe[]> channels)
        {
            Duration = duration;
            Channels = channels;
        }
    }

    // A model's clips by name. A name the model lacks (a blank placeholder has no clips) gives a
    // blank clip of no length, which keeps the bind pose and finishes at once.
    public class AnimationClipDictionary : Dictionary<string, AnimationClip>
    {
        public new AnimationClip this[string name]
        {
            get
            {
                if (!ContainsKey(name))
                    Add(name, new AnimationClip(TimeSpan.Zero, new Dictionary<string, Keyframe[]>()));
                return base[name];
            }
        }
    }
}
