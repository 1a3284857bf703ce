/*
 * Handler signature for the bone-update events; each handler receives an ISkeletonAnimation.
 */
namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
