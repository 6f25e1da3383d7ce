namespace TrainingManager
{
	/// <summary>
	/// Tipo de un recurso del ejercicio (TMResource.Type): las imágenes se guardan en images/ y los vídeos en videos/
	/// </summary>
	public enum ResourceType
	{
		Image = 0,
		Video = 1
	}
}
