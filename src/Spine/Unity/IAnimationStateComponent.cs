/*
 * Lets a component expose its AnimationState through a single getter.
 */
namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
