/*
 * Turns one bone toward angles keyed over time, stored in frames as time/angle pairs, and blends
 * the result into the bone's current rotation by alpha. Keyed angles are offsets from
 * bone.data.rotation. Each difference is wrapped into -180..180 so the bone turns the short way,
 * and GetCurvePercent from the base class shapes each segment.
 */
using System.Collections.Generic;

namespace Spine {
	public class RotateTimeline : CurveTimeline {
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames; // time, value, ...

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per key, so frameCount 3 gives six entries.
			frames = new float[frameCount << 1];
		}

		public int BoneIndex {
			get { return boneIndex; }
			set { boneIndex = value; }
		}

		public float[] Frames {
			get { return frames; }
			set { frames = value; }
		}

		/// <summary>Sets the time and angle of the specified keyframe.</summary>
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex <<= 1;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		public override void Apply (Skeleton skeleton, float lastTime, float time, List<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones[boneIndex];

			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// Example: data rotation 0, last key 170 and bone at -170 give 340, which wraps to
				// -20, so the bone turns past -180 rather than back through 0.
				float amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180) amount -= 360;
				while (amount < -180) amount += 360;
				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			// frameIndex is the array position of the next key's time; the previous key's angle
			// sits one before it and its time two before.
			float prevRotation = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Fraction of the way from the previous key to the next: keys at 1.0 and 2.0 with time
			// 1.25 give 1 - (-0.75 / -1) = 0.25.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			// (frameIndex >> 1) - 1 is the previous key's number, which selects its curve.
			percent = GetCurvePercent((frameIndex >> 1) - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			float amount2 = frames[frameIndex + FRAME_VALUE] - prevRotation;
			while (amount2 > 180) amount2 -= 360;
			while (amount2 < -180) amount2 += 360;
			// The interpolated target is wrapped again relative to the current rotation, so alpha
			// 0.5 moves the bone halfway along the shorter arc.
			amount2 = bone.data.rotation + (prevRotation + amount2 * percent) - bone.rotation;
			while (amount2 > 180) amount2 -= 360;
			while (amount2 < -180) amount2 += 360;
			bone.rotation += amount2 * alpha;
		}
	}
}
