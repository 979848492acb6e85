using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns the player's gestures into inputs. Gameplay reads a queue: getMyInput gives the oldest
/// pending input and whoever handles it removes it; one handed out and left queued waits behind the
/// others, and an input nobody takes expires after its lifetime. Menus read only this frame's
/// gesture with getInputNoList. On these machines the arrow keys are the swipes and space the tap.
/// </summary>
public static class InputManager {

	public enum INPUT { NONE, SWIPE_UP, SWIPE_DOWN, SWIPE_LEFT, SWIPE_RIGHT, TAP, TAP_SHIRT }

	public class MyInput {
		public INPUT input;
		// Unscaled time at which the input expires, so slow motion does not keep it longer.
		public float expires;
	}

	// Seconds a gesture waits in the queue for a state that can take it.
	const float GESTURE_LIFETIME = 0.5f;

	static List<MyInput> inputs = new List<MyInput>();
	static MyInput handedOut;
	static INPUT frameInput = INPUT.NONE;
	static int lastFrame = -1;

	public static MyInput getMyInput() {
		Poll();
		handedOut = inputs.Count > 0 ? inputs[0] : null;
		return handedOut;
	}

	public static INPUT getInputNoList() {
		Poll();
		return frameInput;
	}

	public static void remove(MyInput input) {
		inputs.Remove(input);
	}

	public static void AddToList(INPUT input, float lifetime) {
		MyInput i = new MyInput();
		i.input = input;
		i.expires = Time.unscaledTime + lifetime;
		inputs.Add(i);
	}

	/// <summary>
	/// Reads the gestures once a frame, whoever asks first, and drops expired inputs.
	/// </summary>
	static void Poll() {
		if (lastFrame == Time.frameCount)
			return;
		lastFrame = Time.frameCount;
		inputs.RemoveAll(i => i.expires < Time.unscaledTime);
		// A tap waiting out the shot cooldown, or a swipe down a slide has acted on, holds back no
		// later gesture.
		if (inputs.Remove(handedOut))
			inputs.Add(handedOut);

		frameInput = INPUT.NONE;
		if (Input.GetKeyDown(KeyCode.UpArrow))
			frameInput = INPUT.SWIPE_UP;
		else if (Input.GetKeyDown(KeyCode.DownArrow))
			frameInput = INPUT.SWIPE_DOWN;
		else if (Input.GetKeyDown(KeyCode.LeftArrow))
			frameInput = INPUT.SWIPE_LEFT;
		else if (Input.GetKeyDown(KeyCode.RightArrow))
			frameInput = INPUT.SWIPE_RIGHT;
		else if (Input.GetKeyDown(KeyCode.Space))
			frameInput = INPUT.TAP;

		if (frameInput != INPUT.NONE) {
			// A new swipe replaces the swipes still queued, so a slide's swipe down does not act
			// again in the next state; a kept tap stays to fire once its cooldown ends.
			if (frameInput != INPUT.TAP)
				inputs.RemoveAll(i => i.input != INPUT.TAP && i.input != INPUT.TAP_SHIRT);
			AddToList(frameInput, GESTURE_LIFETIME);
		}
	}
}
