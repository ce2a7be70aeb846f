// Stand-in for Spine's Unity runtime: a SkeletonGraphic whose AnimationState is ready. It draws nothing.
namespace Spine
{
    public class AnimationState { }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.Component
    {
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
