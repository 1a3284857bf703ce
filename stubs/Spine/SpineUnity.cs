// Stand-in for the Spine runtime for Unity (spine-unity): the skeleton data asset, the
// SkeletonAnimation component and the BoneFollower. A renderer is not rebuilt: SkeletonAnimation
// keeps its data, skin, animation, loop, sorting order and slot attachments, and a BoneFollower
// keeps its object on the skeleton's object while the bone exists.
using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// Loaded from a Resources .asset file: the names of the skins, animations, slots and bones.
	/// </summary>
	public class SkeletonDataAsset : ScriptableObject {
		public string[] skins = { "default" };
		public string[] animations = new string[0];
		public string[] slots = new string[0];
		public string[] bones = new string[0];
	}

	public class SkeletonAnimation : MonoBehaviour {
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;
		public bool loop;
		// The sorting order of the object's renderer.
		public int sortingOrder;
		[SerializeField] private string _animationName;

		public Skeleton Skeleton { get; private set; }
		public AnimationState AnimationState { get; private set; }

		/// <summary>
		/// The animation on track 0; setting it plays that animation with the current loop.
		/// </summary>
		public string AnimationName {
			get {
				if (AnimationState == null) {
					return _animationName;
				}
				TrackEntry entry = AnimationState.GetCurrent(0);
				return entry == null ? null : entry.Animation;
			}
			set {
				_animationName = value;
				if (AnimationState != null && !string.IsNullOrEmpty(value)) {
					AnimationState.SetAnimation(0, value, loop);
				}
			}
		}

		private void Awake() {
			Initialize(false);
		}

		/// <summary>
		/// Builds the skeleton and state from skeletonDataAsset with initialSkinName and the
		/// animation name; overwrite builds them again when they exist.
		/// </summary>
		public void Initialize(bool overwrite) {
			if (Skeleton != null && !overwrite) {
				return;
			}
			Skeleton = null;
			AnimationState = null;
			if (skeletonDataAsset == null) {
				return;
			}
			Skeleton = new Skeleton(skeletonDataAsset);
			if (!string.IsNullOrEmpty(initialSkinName)) {
				Skeleton.SetSkin(initialSkinName);
			}
			AnimationState = new AnimationState(skeletonDataAsset);
			if (!string.IsNullOrEmpty(_animationName)) {
				AnimationState.SetAnimation(0, _animationName, loop);
			}
		}
	}

	public class BoneFollower : MonoBehaviour {
		public SkeletonAnimation skeletonRenderer;
		public string boneName;

		private void LateUpdate() {
			if (skeletonRenderer == null || skeletonRenderer.Skeleton == null || skeletonRenderer.Skeleton.FindBone(boneName) == null) {
				return;
			}
			transform.position = skeletonRenderer.transform.position;
		}
	}
}
