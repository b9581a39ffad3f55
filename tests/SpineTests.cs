/*
 * Checks how rotate, scale and attachment timelines pose a one-bone skeleton. Each test sets keys
 * with SetFrame, calls Apply with a previous time, a current time and an alpha, and then reads the
 * bone through Pose or reads the first slot's attachment. The expected numbers show that keys
 * interpolate linearly, rotation keys add to the setup rotation by the shorter turn, and scale
 * keys multiply the setup scale. They also show that alpha mixes from the current pose and that
 * attachment keys switch only once their time is reached, including across a loop wrap.
 */
using Spine;
using Xunit;

public class SpineTests {
	/// <summary>
	/// Builds a skeleton with one bone at the given setup rotation and scale, plus two attachments
	/// named open and closed for the attachment timelines to switch between.
	/// </summary>
	static Skeleton Skeleton (float rotation = 0, float scale = 1) {
		return new Skeleton(new[] { new BoneData { rotation = rotation, scaleX = scale, scaleY = scale } }, new[] { "open", "closed" });
	}

	/// <summary>
	/// Reads the bone's rotation, scaleX and scaleY in that order, so one assert compares the whole
	/// pose.
	/// </summary>
	static float[] Pose (Skeleton skeleton) {
		return new[] { skeleton.bones[0].rotation, skeleton.bones[0].scaleX, skeleton.bones[0].scaleY };
	}

	[Fact]
	public void TimelinesPoseTheSkeletonAtATime () {
		Skeleton skeleton = Skeleton();
		RotateTimeline rotate = new RotateTimeline(2);
		rotate.SetFrame(0, 0, 0);
		rotate.SetFrame(1, 1, 90);
		ScaleTimeline scale = new ScaleTimeline(2);
		scale.SetFrame(0, 0, 1, 1);
		scale.SetFrame(1, 1, 2, 4);
		AttachmentTimeline attachment = new AttachmentTimeline(2);
		attachment.SetFrame(0, 0, "open");
		attachment.SetFrame(1, 0.5f, "closed");
		Timeline[] timelines = { rotate, scale, attachment };
		// Applying from 0 to 0.25 with alpha 1 sets each value outright: rotation is 0.25 × 90 =
		// 22.5, scaleX is 1 + 0.25 × (2 − 1) = 1.25 and scaleY is 1 + 0.25 × (4 − 1) = 1.75. The
		// attachment key at 0.5 is not reached yet.
		foreach (Timeline timeline in timelines) timeline.Apply(skeleton, 0, 0.25f, null, 1);
		Assert.Equal(new[] { 22.5f, 1.25f, 1.75f }, Pose(skeleton));
		Assert.Equal("open", skeleton.slots[0].Attachment.Name);
		// Moving on to 0.75 gives 67.5, 1.75 and 1 + 0.75 × 3 = 3.25, and crosses the 0.5 key, so
		// the slot shows closed.
		foreach (Timeline timeline in timelines) timeline.Apply(skeleton, 0.25f, 0.75f, null, 1);
		Assert.Equal(new[] { 67.5f, 1.75f, 3.25f }, Pose(skeleton));
		Assert.Equal("closed", skeleton.slots[0].Attachment.Name);
	}

	[Fact]
	public void RotationTurnsTheShortWayPastOneHundredEightyDegrees () {
		Skeleton skeleton = Skeleton(rotation: 10);
		RotateTimeline rotate = new RotateTimeline(2);
		rotate.SetFrame(0, 0, 0);
		rotate.SetFrame(1, 1, 270);
		// The keys differ by 270, which the timeline turns the short way as −90. Halfway that is
		// −45, added to the setup rotation 10, which gives −35.
		rotate.Apply(skeleton, 0, 0.5f, null, 1);
		Assert.Equal(-35, skeleton.bones[0].rotation);
		// Past the last key the target is 270 + 10 = 280, reached from −35 by the shorter −45
		// turn, so the bone ends at −80 rather than 280.
		rotate.Apply(skeleton, 0.5f, 2, null, 1);
		Assert.Equal(-80, skeleton.bones[0].rotation);
	}

	[Fact]
	public void BeforeTheFirstKeyNothingChanges () {
		Skeleton skeleton = Skeleton();
		RotateTimeline rotate = new RotateTimeline(1);
		rotate.SetFrame(0, 1, 90);
		ScaleTimeline scale = new ScaleTimeline(1);
		scale.SetFrame(0, 1, 2, 2);
		AttachmentTimeline attachment = new AttachmentTimeline(1);
		attachment.SetFrame(0, 1, "open");
		// Times 0.2 to 0.5 lie before the only key at 1, so no timeline touches the bone or the
		// slot.
		foreach (Timeline timeline in new Timeline[] { rotate, scale, attachment }) timeline.Apply(skeleton, 0.2f, 0.5f, null, 1);
		Assert.Equal(new[] { 0f, 1, 1 }, Pose(skeleton));
		// The slot starts with no attachment, so null here shows that the attachment key did not
		// fire.
		Assert.Null(skeleton.slots[0].Attachment);
	}

	[Fact]
	public void AlphaBlendsFromTheCurrentPoseTowardTheKey () {
		Skeleton skeleton = Skeleton(scale: 2);
		RotateTimeline rotate = new RotateTimeline(1);
		rotate.SetFrame(0, 0, 90);
		ScaleTimeline scale = new ScaleTimeline(1);
		scale.SetFrame(0, 0, 1.5f, 1.5f);
		// With a single key the target is constant. Rotation 90 at alpha 0.5 moves from 0 to 45.
		// The scale target is 1.5 × the setup scale 2 = 3, and halfway from 2 to 3 gives 2.5.
		rotate.Apply(skeleton, 0, 1, null, 0.5f);
		scale.Apply(skeleton, 0, 1, null, 0.5f);
		Assert.Equal(new[] { 45f, 2.5f, 2.5f }, Pose(skeleton));
	}

	[Theory]
	[InlineData(0.7f, "closed")]
	[InlineData(0.9f, "open")]
	public void LoopWrappingBeforeTheFirstKeyAppliesTheLastKeyOnlyIfItLiesAfterTheLastTime (float lastTime, string shown) {
		Skeleton skeleton = Skeleton();
		// Starting on open lets an untouched slot be seen as open.
		skeleton.slots[0].Attachment = skeleton.GetAttachment(0, "open");
		AttachmentTimeline attachment = new AttachmentTimeline(2);
		attachment.SetFrame(0, 0.2f, "open");
		attachment.SetFrame(1, 0.8f, "closed");
		// A lastTime above time means play wrapped round. From 0.7 the 0.8 key is crossed on the
		// way to the end, so closed shows. From 0.9 that key was already passed and the 0.2 key is
		// not reached yet, so open stays.
		attachment.Apply(skeleton, lastTime, 0.1f, null, 1);
		Assert.Equal(shown, skeleton.slots[0].Attachment.Name);
	}
}
