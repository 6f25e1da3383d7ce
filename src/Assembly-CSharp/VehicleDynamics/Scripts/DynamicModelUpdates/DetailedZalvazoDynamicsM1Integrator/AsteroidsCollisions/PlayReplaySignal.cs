/*
 * Declares two Zenject signals with no arguments, for pausing and playing a replay.
 */
using Zenject;

namespace Instrumental.Collisions
{
	public class PauseReplaySignal: Signal<PauseReplaySignal>{}
	public class PlayReplaySignal: Signal<PlayReplaySignal>{}
}
