// Stand-in for the rest of the Spine runtime (namespace Spine) and its Unity component SkeletonAnimation:
// the pieces the timelines in src/Spine pose, and a skeleton built from bone setups and named attachments.
using System;
using System.Collections.Generic;

namespace Spine {
	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
	}

	/// <summary>No curve is ever set, so every key interpolates linearly.</summary>
	public abstract class CurveTimeline : Timeline {
		public CurveTimeline (int frameCount) {
		}

		public float GetCurvePercent (int frameIndex, float percent) { return percent; }

		public abstract void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha);
	}

	public abstract class TranslateTimeline : CurveTimeline {
		internal int boneIndex;
		internal float[] frames; // time, x, y, ...

		public TranslateTimeline (int frameCount)
			: base(frameCount) {
			frames = new float[frameCount * 3];
		}

		public int BoneIndex {
			get { return boneIndex; }
			set { boneIndex = value; }
		}

		/// <summary>Sets the time and values of the specified keyframe.</summary>
		public void SetFrame (int frameIndex, float time, float x, float y) {
			frameIndex *= 3;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = x;
			frames[frameIndex + 2] = y;
		}
	}

	public class Animation {
		/// <summary>The index of the first key, every step values, whose time is above target.</summary>
		public static int binarySearch (float[] values, float target, int step) {
			int low = 0, high = values.Length / step - 1;
			while (low < high) {
				int middle = (low + high) / 2;
				if (values[middle * step] > target) high = middle;
				else low = middle + 1;
			}
			return low * step;
		}

		public static int binarySearch (float[] values, float target) {
			return binarySearch(values, target, 1);
		}
	}

	public class BoneData {
		public float rotation, scaleX = 1, scaleY = 1;
	}

	public class Bone {
		public BoneData data;
		public float rotation, scaleX, scaleY;

		public Bone (BoneData data) {
			this.data = data;
			rotation = data.rotation;
			scaleX = data.scaleX;
			scaleY = data.scaleY;
		}
	}

	public class Attachment {
		public string Name;
	}

	public class Slot {
		public Attachment Attachment;
		internal List<Attachment> attachments = new List<Attachment>();
	}

	public class Event {
	}

	public class Skeleton {
		public List<Bone> bones = new List<Bone>();
		public List<Slot> slots = new List<Slot>();
		public bool FlipX;
		public string Skin;

		/// <summary>One bone per setup, and one slot per list of the attachment names it can show.</summary>
		public Skeleton (BoneData[] bones, params string[][] slotAttachments) {
			foreach (BoneData data in bones) this.bones.Add(new Bone(data));
			foreach (string[] names in slotAttachments) {
				Slot slot = new Slot();
				foreach (string name in names) slot.attachments.Add(new Attachment { Name = name });
				slots.Add(slot);
			}
		}

		public Attachment GetAttachment (int slotIndex, string attachmentName) {
			return slots[slotIndex].attachments.Find(a => a.Name == attachmentName);
		}

		public void SetSkin (string skinName) { Skin = skinName; }
	}
}

/// <summary>Each instance builds its own skeleton, as the Spine component does from its data asset.</summary>
public class SkeletonAnimation : UnityEngine.MonoBehaviour {
	[NonSerialized] Spine.Skeleton mSkeleton;
	public Spine.Skeleton skeleton {
		get { return mSkeleton ?? (mSkeleton = new Spine.Skeleton(new Spine.BoneData[0])); }
	}
}
