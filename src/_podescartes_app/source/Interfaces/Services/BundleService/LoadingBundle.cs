namespace TellaDor.Services {
	/// <summary>
	/// Raised by IBundleService while a bundle loads: its name and how far it has got.
	/// </summary>
	public delegate void LoadingBundle(string bundleName, BundleLoadStatus status);
}
