/// <summary>
/// The absolute positions that travel with a batch of compressed particle transforms.
/// </summary>
public partial class ParticlesData
{
	public TransformDataCompressor.PositionTransformDataCorrector[] positionCorrector;
}
