/*
 * Returns the instructor profile object held by the configuration's product model, whatever
 * product is passed in.
 */
namespace TellaDor
{
    using TellaDor.Configuration;

    public class InstructorFactory
    {
        protected IConfiguration configuration;

        public InstructorFactory(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public IInstructor CreateInstructor(IProduct product)
        {
            return this.configuration.ProductModel.InstructorProfileType;
        }
    }
}
