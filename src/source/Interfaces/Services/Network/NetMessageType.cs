/// <summary>
/// The types of the simulator's own network messages (the UNET message type, above UNET's system messages).
/// </summary>
public enum NetMessageType : short
{
	/// <summary>
	/// Client to server: send me the exercise of the session.
	/// </summary>
	AskForExerciseIndex = 100,

	/// <summary>
	/// Server to client: the exercise configuration and its parameters (answer to AskForExerciseIndex).
	/// </summary>
	ExerciseData = 101,

	/// <summary>
	/// A simulator could not apply what it was asked (a NetError); the server passes it on to the other clients.
	/// </summary>
	NET_ERROR = 102,

	/// <summary>
	/// Client (instructor) to server: send me the environment as it is (answered with ENVIRONMENT_CONFIGURATION).
	/// </summary>
	ENVIRONMENT_INITIALPRESET = 103,

	/// <summary>
	/// The environment configuration (EnvironmentConfigurationNetMessage); the server passes it on to the others.
	/// </summary>
	ENVIRONMENT_CONFIGURATION = 104,

	/// <summary>
	/// The environment configuration changed by this client, for the others.
	/// </summary>
	ENVIRONMENT_CONFIGURATION_BROADCAST = 105,

	/// <summary>
	/// The simulator's fog density and roof state (EnvironmentFogNetMessage); the server passes it on to the others.
	/// </summary>
	ENVIRONMENT_FOG_LEVEL = 106,
}
