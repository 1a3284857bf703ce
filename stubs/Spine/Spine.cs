// Stand-in for the Spine runtime (spine-csharp): the skeleton, its slots and bones, and the
// animation state, built from a SkeletonDataAsset. Nothing is drawn or posed: the skeleton keeps
// its skin and slot attachments, the state keeps the animation set on each track.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Spine {
	public class Skeleton {
		private readonly SkeletonDataAsset data;
		private readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
		private readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

		public string Skin { get; private set; }

		public Skeleton(SkeletonDataAsset data) {
			this.data = data;
			foreach (string name in data.slots) {
				slots[name] = new Slot(name);
			}
			foreach (string name in data.bones) {
				bones[name] = new Bone(name);
			}
		}

		public void SetSkin(string skinName) {
			if (Array.IndexOf(data.skins, skinName) < 0) {
				throw new ArgumentException("Skin not found: " + skinName, "skinName");
			}
			Skin = skinName;
		}

		/// <summary>null when there is no such slot.</summary>
		public Slot FindSlot(string slotName) {
			Slot slot;
			return slots.TryGetValue(slotName, out slot) ? slot : null;
		}

		/// <summary>null when there is no such bone.</summary>
		public Bone FindBone(string boneName) {
			Bone bone;
			return bones.TryGetValue(boneName, out bone) ? bone : null;
		}
	}

	public class Slot {
		public string Name { get; private set; }
		public Attachment Attachment { get; set; }

		public Slot(string name) {
			Name = name;
		}
	}

	public class Bone {
		public string Name { get; private set; }

		public Bone(string name) {
			Name = name;
		}
	}

	/// <summary>
	/// A region attachment showing a sprite.
	/// </summary>
	public class Attachment {
		public string Name { get; private set; }
		public Sprite Sprite { get; private set; }

		public Attachment(string name, Sprite sprite) {
			Name = name;
			Sprite = sprite;
		}
	}

	public class TrackEntry {
		public string Animation { get; private set; }
		public bool Loop { get; private set; }

		public TrackEntry(string animation, bool loop) {
			Animation = animation;
			Loop = loop;
		}
	}

	public class AnimationState {
		private readonly SkeletonDataAsset data;
		private readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public AnimationState(SkeletonDataAsset data) {
			this.data = data;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			if (Array.IndexOf(data.animations, animationName) < 0) {
				throw new ArgumentException("Animation not found: " + animationName, "animationName");
			}
			TrackEntry entry = new TrackEntry(animationName, loop);
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>null when nothing was set on the track.</summary>
		public TrackEntry GetCurrent(int trackIndex) {
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}
	}

	/// <summary>
	/// A texture page of an atlas (named by TextureLoader); no atlas is read here.
	/// </summary>
	public class AtlasPage {
		public string name;
	}
}
