/*
 * Wraps a SkeletonAnimation on the same object, found or added on first use through the
 * skeletonAnimation property. LoadAnimation sets the data asset, skin and loop, and reinitializes
 * before naming the animation. PlayAnimation and ChangeAttachment return without effect while
 * there is no animation state or no skeleton.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// 同じオブジェクトのSkeletonAnimation(無ければ追加する)でSpineのアニメーションを扱う。
/// データが読み込めていない時は何も再生しない
/// </summary>
public class SpineGameObjectHelper : MonoBehaviour {

	private SkeletonAnimation _skeletonAnimation;
	private SkeletonAnimation skeletonAnimation {
		get {
			if (_skeletonAnimation == null) {
				_skeletonAnimation = GetComponent<SkeletonAnimation>();
				if (_skeletonAnimation == null) {
					_skeletonAnimation = gameObject.AddComponent<SkeletonAnimation>();
				}
			}
			return _skeletonAnimation;
		}
	}

	/// <summary>
	/// スケルトンデータを読み込んでアニメーションを再生
	/// </summary>
	public void LoadAnimation(SkeletonDataAsset skeletonDataAsset, string skinName, string animationName, bool loop) {
		skeletonAnimation.skeletonDataAsset = skeletonDataAsset;
		skeletonAnimation.initialSkinName = skinName;
		skeletonAnimation.loop = loop;
		// Initialize(true) rebuilds the skeleton from the new asset, so the skin and loop are set
		// before it and the animation name after it.
		skeletonAnimation.Initialize(true);
		skeletonAnimation.AnimationName = animationName;
	}

	public void PlayAnimation(string animationName, bool loop) {
		if (skeletonAnimation.AnimationState == null) {
			return;
		}
		// Track 0 is replaced, so the new animation cuts off the current one.
		skeletonAnimation.AnimationState.SetAnimation(0, animationName, loop);
	}

	/// <summary>
	/// objをボーンに追従させる
	/// </summary>
	public void FollowBone(string boneName, GameObject obj) {
		// Each call adds another BoneFollower to obj.
		BoneFollower follower = obj.AddComponent<BoneFollower>();
		follower.skeletonRenderer = skeletonAnimation;
		follower.boneName = boneName;
	}

	public void SetSortingLayer(int order) {
		skeletonAnimation.sortingOrder = order;
	}

	/// <summary>
	/// スロットの画像を差し替える
	/// </summary>
	public void ChangeAttachment(Sprite sprite, string slotName) {
		if (skeletonAnimation.Skeleton == null) {
			return;
		}
		Slot slot = skeletonAnimation.Skeleton.FindSlot(slotName);
		if (slot != null) {
			slot.Attachment = new Attachment(slotName, sprite);
		}
	}
}
