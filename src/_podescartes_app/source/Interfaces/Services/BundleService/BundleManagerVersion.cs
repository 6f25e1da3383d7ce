/*
 * Callback type that carries a bundle version result string; IBundleService's version event uses
 * it.
 */
using UnityEngine;

namespace TellaDor.Services {
	public delegate void BundleManagerVersion(string result);
	
}
