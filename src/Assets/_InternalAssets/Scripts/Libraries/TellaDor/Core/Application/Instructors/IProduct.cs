namespace TellaDor
{
    /// <summary>
    /// A product (simulator model) an instructor is created for; the instructor profile itself comes from the
    /// configured product model (IProductModel.InstructorProfileType).
    /// </summary>
    public interface IProduct
    {
    }
}
