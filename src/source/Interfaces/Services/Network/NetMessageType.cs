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
	/// The environment configuration changed by this client, for the others: sent as ENVIRONMENT_CONFIGURATION, which
	/// the server passes on and the others handle.
	/// </summary>
	ENVIRONMENT_CONFIGURATION_BROADCAST = ENVIRONMENT_CONFIGURATION,

	/// <summary>
	/// The simulator's fog density and roof state (EnvironmentFogNetMessage); the server passes it on to the others.
	/// </summary>
	ENVIRONMENT_FOG_LEVEL = 106,

	/// <summary>
	/// Instructor to simulators: an input action pressed on the instructor station (PIEventNetMessage); the server
	/// passes it on to the others, whose "Net" Rewired controller presses it for one frame.
	/// </summary>
	PI_EVENT = 130,

	/// <summary>
	/// Telemetry values by id (TelemetryNetMessage); the server passes them on to the others.
	/// </summary>
	TELEMETRY = 140,

	/// <summary>
	/// Instructor to simulator: start sending me the telemetry (empty message); the server passes it on.
	/// </summary>
	TELEMETRY_REQUEST = 141,

	/// <summary>
	/// Simulator to server: the latest telemetry values (TelemetryNetMessage), every 0.3 s once requested: sent as
	/// TELEMETRY, which the server passes on to the instructor.
	/// </summary>
	TELEMETRY_STATES = TELEMETRY,

	/// <summary>
	/// The instructor station leaves the session (empty message): the simulator stops sending it telemetry. It is the
	/// message the instructor sends when it leaves (InstructorLeavingNetSession).
	/// </summary>
	PI_LEAVING_SESSION = InstructorLeavingNetSession,

	/// <summary>
	/// Simulator to instructor: an infraction committed by the driver (InfractionNetMessage).
	/// </summary>
	INFRACTION_EVENT = 150,

	/// <summary>
	/// Instructor to server: send me the traffic lights' state (empty message); the server then forwards every
	/// TRAFFICLIGHT_INFO to this client.
	/// </summary>
	TRAFFICLIGHT_REQUEST = 160,

	/// <summary>
	/// Simulator to server, server to the clients that asked: one traffic light's state (TrafficLightNetMessage).
	/// </summary>
	TRAFFICLIGHT_INFO = 161,

	/// <summary>
	/// Instructor to simulator: send me the deformable meshes/terrains as they are (empty message); simulator to
	/// instructor: the status of one tile or terrain (DeformableMeshesStatusNetMessage, DeformableTerrainStatusNetMessage).
	/// </summary>
	DEFORMABLEMESH_INITIALSTATUS = 170,

	/// <summary>
	/// Simulator to the others: a deformable mesh tile or terrain samples changed (status message).
	/// </summary>
	DEFORMABLEMESH_TILEMODIFIED = 171,

	/// <summary>
	/// Simulator to the others: the compressed transforms of the terrain's particles (ParticlesDataNetMessage).
	/// </summary>
	PARTICLES_DATA_RESPONSE = 172,

	/// <summary>
	/// Instructor to simulator: my scene is loaded (empty message).
	/// </summary>
	WORLD_READY = 173,

	/// <summary>
	/// Any to the others (through the server): the network id of a vehicle's camera pivots, so each copy of the
	/// scenery adds them to its pivots (NetIdentityNetMessage).
	/// </summary>
	VEHICLE_CAMERA_PIVOTS = 602,

	/// <summary>
	/// Instructor to simulator: the instructor is leaving the net session (empty message); the server passes it on to
	/// the others and tells its simulator (PILeavingNetSessionSignal).
	/// </summary>
	InstructorLeavingNetSession = 174,

	/// <summary>
	/// Simulator to instructor: the simulator is leaving the net session (empty message); the server passes it on to
	/// the others, whose exercise ends (SimClosingNetSessionSignal). The instructor acknowledges it when it leaves
	/// (InstructorLeavingNetSession: PILeavingNetSessionSignal) and tells when it has closed (its disconnection:
	/// PIClosedNetSessionSignal).
	/// </summary>
	PILeavingNetSession = 175,

	/// <summary>
	/// Simulator to server: the snow plow blade entered or left floating mode (SingleBoolNetMessage).
	/// </summary>
	SetSnowPlowFloatingMode = 177,

	/// <summary>
	/// Any to the others (through the server): cargo added to (or taken from) a dumper's unload zone (UnloadCargoNetMessage).
	/// </summary>
	UNLOAD_CARGO = 176,

	/// <summary>
	/// Simulator to the others: a passenger's stop request of the type was served or withdrawn (PassengerRequestNetMessage).
	/// </summary>
	PASSENGERS_BUS_STOP = 190,

	/// <summary>
	/// Simulator to the others: the boarding request of the type was served or withdrawn (PassengerRequestNetMessage).
	/// </summary>
	PASSENGERS_UPLOAD = 191,

	/// <summary>
	/// Simulator to the others: all the passengers' requests were released (empty message).
	/// </summary>
	PASSENGERS_RELEASE_ALL = 192,
}
