/*
 * Contract for a skeleton animator: three bone-update events, a LateUpdate step and its Skeleton.
 */
namespace Spine.Unity {
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;
		void LateUpdate();
		Skeleton Skeleton { get; }
	}
}
