namespace TellaDor.Services.Registry {
	/// <summary>
	/// The registries a RegistrableIdentity can be listed in.
	/// </summary>
	public enum RegistryType {
		None = 0,
		Network = 1,
		Replay = 2,
		TrainingManager = 3
	}
}
