/*
 * Switches a slot's attachment to the name keyed at the latest keyframe reached, with frames
 * holding one time per key and attachmentNames the matching names. Apply changes the slot only
 * when a keyframe lies between lastTime and time, so a key that is already held is not set again
 * on every call.
 */
using System.Collections.Generic;

namespace Spine {
	public class AttachmentTimeline : Timeline {
		internal int slotIndex;
		internal float[] frames; // time, ...
		private string[] attachmentNames;

		public AttachmentTimeline (int frameCount) {
			frames = new float[frameCount];
			attachmentNames = new string[frameCount];
		}

		public int SlotIndex {
			get { return slotIndex; }
			set { slotIndex = value; }
		}

		public float[] Frames {
			get { return frames; }
			set { frames = value; }
		}

		public string[] AttachmentNames { get { return attachmentNames; } set { attachmentNames = value; } }

		public int FrameCount {
			get { return frames.Length; }
		}

		/// <summary>Sets the time and value of the specified keyframe.</summary>
		public void SetFrame (int frameIndex, float time, string attachmentName) {
			frames[frameIndex] = time;
			attachmentNames[frameIndex] = attachmentName;
		}

		public void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) {
				// Time wrapped back before the first key, so a recursive call with time
				// int.MaxValue applies the last key, unless lastTime had already passed it.
				if (lastTime > time) Apply(skeleton, lastTime, int.MaxValue, null, 0);
				return;
			} else if (lastTime > time)
				lastTime = -1;

			int frameIndex = time >= frames[frames.Length - 1] ? frames.Length - 1 : Animation.binarySearch(frames, time) - 1;
			// A key earlier than lastTime was applied on a previous call; after a wrap lastTime is
			// -1, so the key reached is always applied.
			if (frames[frameIndex] < lastTime) return;

			string attachmentName = attachmentNames[frameIndex];
			// A null name clears the slot's attachment.
			skeleton.slots[slotIndex].Attachment = attachmentName == null ? null : skeleton.GetAttachment(slotIndex, attachmentName);
		}
	}
}
