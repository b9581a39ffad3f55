// Stand-in for the audio player, a sound device: it only shows which sound would play.
public static class AudioController {
	public static void Play (string name) {
		System.Console.WriteLine("  sound: " + name);
	}
}
