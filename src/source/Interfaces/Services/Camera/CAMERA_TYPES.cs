namespace TellaDor.Services
{
	/// <summary>
	/// Tipos de cámaras en el juego
	/// </summary>
	public enum CAMERA_TYPES
	{
		/// <summary>
		/// Camaras externas de vehiculo
		/// </summary>
		EXTERNAL_CAMERA = 0,
		/// <summary>
		/// Camaras de escenario (cuando no existe contexto de vehiculo o trafico)
		/// </summary>
		SCENERY_CAMERA = 1,
		/// <summary>
		/// Camaras de interior de vehiculo
		/// </summary>
		TRAFFIC_CAMERA = 2,
		/// <summary>
		/// Camaras del simulador
		/// </summary>
		DRIVING_CAMERA = 3,
		/// <summary>
		/// Camaras libres en escenario
		/// </summary>
		FREE_CAMERA = 4,
		/// <summary>
		/// Utilizadas por el script de Cinematica
		/// </summary>
		CINEMATIC_CAMERA = 5,
		/// <summary>
		/// Siguiente camara del alumno (la que pasa a usar el alumno en juego)
		/// </summary>
		NEXT_STUDENT_CAMERA = 6
	}
}
