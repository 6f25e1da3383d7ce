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
}
