using TellaDor.Services.Audio.Managers;

namespace CTN
{
	/// <summary>
	/// The audio manager of the vehicle's wipers: the sound of one sweep lasts <see cref="duration"/> seconds, which the
	/// performance debugger's audio window lets a developer tune.
	/// </summary>
	public class WipersAudioManager : BaseAudioManager
	{
		public float duration = 1f;
	}
}
