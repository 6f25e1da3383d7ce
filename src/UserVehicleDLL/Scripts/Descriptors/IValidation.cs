/// <summary>
/// A component that can check that it was set up correctly (its references filled in, its
/// transform placed where expected...) and tell what is wrong.
/// </summary>
public interface IValidation
{
    ValidationInfo Validate();
}
